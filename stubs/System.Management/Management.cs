// Stand-in for System.Management (WMI), whose Mono build throws NotImplementedException. It holds
// only the members the library calls. Instances come from the file named by the environment
// variable WMI_REPOSITORY: a line "[key]" starts an instance of the class path or query text "key",
// and "Name=Value" lines give its properties ("True" and "False" become bool). With no variable or
// no file there are no instances.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
	public class ManagementClass
	{
		private readonly string path;

		public ManagementClass(string path)
		{
			this.path = path;
		}

		public ManagementObjectCollection GetInstances()
		{
			return ManagementObjectCollection.Read(path);
		}
	}

	public class ManagementObjectSearcher
	{
		private readonly string query;

		public ManagementObjectSearcher(string query)
		{
			this.query = query;
		}

		public ManagementObjectCollection Get()
		{
			return ManagementObjectCollection.Read(query);
		}
	}

	public class ManagementObjectCollection : IEnumerable
	{
		private readonly List<ManagementBaseObject> items;

		private ManagementObjectCollection(List<ManagementBaseObject> items)
		{
			this.items = items;
		}

		/// <summary>
		/// The instances stored under the key in the repository file, in file order.
		/// </summary>
		internal static ManagementObjectCollection Read(string key)
		{
			List<ManagementBaseObject> items = new List<ManagementBaseObject>();
			string file = Environment.GetEnvironmentVariable("WMI_REPOSITORY");
			if (!string.IsNullOrEmpty(file) && File.Exists(file))
			{
				PropertyDataCollection current = null;
				foreach (string line in File.ReadAllLines(file))
				{
					string text = line.Trim();
					int separator = line.IndexOf('=');
					if (text.StartsWith("[") && text.EndsWith("]"))
					{
						current = null;
						if (text.Substring(1, text.Length - 2) == key)
						{
							current = new PropertyDataCollection();
							items.Add(new ManagementObject(current));
						}
					}
					else if (current != null && separator > 0)
					{
						string value = line.Substring(separator + 1);
						current.Add(line.Substring(0, separator).Trim(), value == "True" ? true : value == "False" ? false : (object)value);
					}
				}
			}
			return new ManagementObjectCollection(items);
		}

		public ManagementObjectEnumerator GetEnumerator()
		{
			return new ManagementObjectEnumerator(items.GetEnumerator());
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public class ManagementObjectEnumerator : IEnumerator, IDisposable
		{
			private List<ManagementBaseObject>.Enumerator items;

			internal ManagementObjectEnumerator(List<ManagementBaseObject>.Enumerator items)
			{
				this.items = items;
			}

			public ManagementBaseObject Current
			{
				get { return items.Current; }
			}

			object IEnumerator.Current
			{
				get { return Current; }
			}

			public bool MoveNext()
			{
				return items.MoveNext();
			}

			public void Reset()
			{
				throw new NotSupportedException();
			}

			public void Dispose()
			{
				items.Dispose();
			}
		}
	}

	public class ManagementBaseObject
	{
		private readonly PropertyDataCollection properties;

		internal ManagementBaseObject(PropertyDataCollection properties)
		{
			this.properties = properties;
		}

		public PropertyDataCollection Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// The property's value; null when the instance has no such property.
		/// </summary>
		public object this[string propertyName]
		{
			get
			{
				PropertyData property = properties[propertyName];
				return property == null ? null : property.Value;
			}
		}
	}

	public class ManagementObject : ManagementBaseObject
	{
		internal ManagementObject(PropertyDataCollection properties)
			: base(properties)
		{
		}
	}

	public class PropertyDataCollection
	{
		private readonly Dictionary<string, PropertyData> properties = new Dictionary<string, PropertyData>();

		internal void Add(string name, object value)
		{
			properties[name] = new PropertyData(value);
		}

		/// <summary>
		/// The named property; null when the instance has no such property.
		/// </summary>
		public PropertyData this[string propertyName]
		{
			get
			{
				PropertyData property;
				return properties.TryGetValue(propertyName, out property) ? property : null;
			}
		}
	}

	public class PropertyData
	{
		private readonly object value;

		internal PropertyData(object value)
		{
			this.value = value;
		}

		public object Value
		{
			get { return value; }
		}
	}
}
