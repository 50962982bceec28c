// The library in use: an INI file, this machine's identifiers and inventory, and the progress window.
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using App.HardwareInfo;
using MessageDialogApp;

namespace Example
{
	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			// With no arguments, or an unreadable path, this throws before anything is printed,
			// because args[0] is read first.
			Print(new ColorTools.ByteSource(new StreamReader(args[0])));
			Console.WriteLine("Identifiers: " + ColorTools.BuildFirstSegment(true, true, true, true));
			Console.WriteLine("Inventory:");
			Print(ColorTools.CollectInventory());

			using (ProgressForm form = new ProgressForm())
			{
				form.Show();
				while (form.progressBar1.Value < 100)
				{
					form.progressBar1.Value++;
					// Show starts no message loop on this thread, so DoEvents is what lets the
					// window repaint between steps.
					Application.DoEvents();
					Thread.Sleep(10);
				}
				Console.WriteLine("Progress: " + form.progressBar1.Value);
				form.Close();
			}
		}

		private static void Print(ColorTools.ByteSource document)
		{
			foreach (DictionaryEntry entry in document.Sections())
			{
				// Sections yields DictionaryEntry pairs, and each Value is cast to ConfigNode.
				ColorTools.ConfigNode section = (ColorTools.ConfigNode)entry.Value;
				Console.WriteLine("[" + section.Name + "]");
				foreach (string name in section.GetNames())
				{
					Console.WriteLine("  " + name + " = " + section.GetValue(name));
				}
			}
		}
	}
}
