namespace MessageDialogApp {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Window of 123 by 10 client pixels; the bar docks to fill it, so resizing the form resizes
    /// the bar.
    /// </summary>
    internal class ProgressForm : Form {
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Public so the caller can advance Value as the background job runs.
        /// </summary>
        public System.Windows.Forms.ProgressBar progressBar1;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ProgressForm() {
            InitializeComponent();
        }

        /// <summary>
        /// Releases the designer container only on explicit disposal; the finalizer path (disposing
        /// false) leaves managed objects alone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

    #region Windows forms settings
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(ToType(GetTypeHandle(33554538)));
            progressBar1 = new System.Windows.Forms.ProgressBar();
            SuspendControlLayout(this);
            SetDock(progressBar1, System.Windows.Forms.DockStyle.Fill);
            SetLocation(progressBar1, new System.Drawing.Point(0, 0));
            SetName(progressBar1, GetResourceById(13940));
            progressBar1.Size = new System.Drawing.Size(123, 10);
            SetTabIndex(progressBar1, 0);
            SetProgressValue(progressBar1, 65);
            SetAutoScaleBaseSize(this, new System.Drawing.Size(5, 13));
            SetClientSize(this, new System.Drawing.Size(123, 10));
            AddControl(Controls, progressBar1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Icon = (System.Drawing.Icon)GetResourceObject(resources, GetResourceById(13968));
            SetControlName(this, GetResourceById(13992));
            SetStartPosition(this, System.Windows.Forms.FormStartPosition.CenterScreen);
            SetText(this, GetResourceById(14018));
            TopMost = true;
            ResumeControlLayout(this, false);
        }
    #endregion

    #region C# static
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ProgressForm() {
            // Runs once before the first use of ProgressForm, so the resource lookups in
            // InitializeComponent find their source registered.
            EmbeddedResources.ResourceBootstrap.EnsureRegistered();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StartupInit() {
            Startup.InitializerHost.Warmup();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle GetTypeHandle(int token) {
            return Metadata.MetadataResolver.ResolveTypeHandle(token);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Type ToType(RuntimeTypeHandle e) {
            return System.Type.GetTypeFromHandle(e);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SuspendControlLayout(object e) {
            ((System.Windows.Forms.Control)e).SuspendLayout();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDock(object e, DockStyle o) {
            ((System.Windows.Forms.Control)e).Dock = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLocation(object e, Point o) {
            ((System.Windows.Forms.Control)e).Location = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResourceById(int e) {
            return Resources2.Strings.GetString(e);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetName(object e, object o) {
            ((System.Windows.Forms.Control)e).Name = (string)o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabIndex(object e, int o) {
            ((System.Windows.Forms.Control)e).TabIndex = o;
        }

        /// <summary>
        /// Throws InvalidCastException unless e is a ProgressBar.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetProgressValue(object e, int o) {
            ((System.Windows.Forms.ProgressBar)e).Value = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleBaseSize(object e, System.Drawing.Size o) {
            ((System.Windows.Forms.Form)e).AutoScaleBaseSize = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetClientSize(object e, System.Drawing.Size o) {
            ((System.Windows.Forms.Form)e).ClientSize = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddControl(object e, object o) {
            ((System.Windows.Forms.Control.ControlCollection)e).Add((System.Windows.Forms.Control)o);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResourceObject(object e, object o) {
            // Returns null if the name is absent, which leaves the form's Icon null.
            return ((System.Resources.ResourceManager)e).GetObject((string)o);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlName(object e, object o) {
            ((System.Windows.Forms.Control)e).Name = (string)o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetStartPosition(object e, FormStartPosition o) {
            ((System.Windows.Forms.Form)e).StartPosition = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetText(object e, object o) {
            ((System.Windows.Forms.Control)e).Text = (string)o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayout(object e, bool o) {
            ((System.Windows.Forms.Control)e).ResumeLayout(o);
        }
    #endregion
    }
}
