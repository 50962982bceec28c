/*
 * Builds a small, always-on-top tool window whose client area is filled by a single progress bar
 * preset to 65. The instance constructor runs InitializeComponent, which sends each property
 * assignment through a static helper that casts its object arguments back to the Windows Forms
 * type it needs. Strings come from Resources2.Strings by integer id, and the icon comes from a
 * ResourceManager built from a type resolved by token. The static constructor calls the resource
 * bootstrap before the first instance is built, so that call precedes every lookup in
 * InitializeComponent.
 */
namespace MessageDialogApp {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    internal class ProgressForm : Form {
        /// <summary>
        /// Nothing here assigns this container, so Dispose finds it null unless other code sets it.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Public so callers can move the bar by setting Value after the form is shown.
        /// </summary>
        public System.Windows.Forms.ProgressBar progressBar1;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ProgressForm() {
            InitializeComponent();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing) {
            // Only an explicit Dispose call releases owned components; a finalizer pass skips this
            // branch.
            if (disposing) {
                if (components != null)
                    components.Dispose();
            }
            // Always runs, so the form's own resources are released whichever branch was taken.
            base.Dispose(disposing);
        }

    #region Windows forms settings
        /// <summary>
        /// Layout is suspended for the whole setup. Dock Fill with a 123x10 client size makes the
        /// bar cover the window exactly. Value 65 fits the bar's default 0 to 100 range; a value
        /// outside that range would throw ArgumentOutOfRangeException.
        /// </summary>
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

    #region Static helpers
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ProgressForm() {
            // Runs once, before the first instance is created or any static member here is used.
            EmbeddedResources.ResourceBootstrap.EnsureRegistered();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StartupInit() {
            // Only forwards to Warmup; as with any static member, the first call also triggers the
            // static constructor.
            Startup.InitializerHost.Warmup();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle GetTypeHandle(int token) {
            // The result feeds ToType, whose Type lets ResourceManager find resources by that
            // type's full name and assembly.
            return Metadata.MetadataResolver.ResolveTypeHandle(token);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Type ToType(RuntimeTypeHandle typeHandle) {
            return System.Type.GetTypeFromHandle(typeHandle);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SuspendControlLayout(object control) {
            ((System.Windows.Forms.Control)control).SuspendLayout();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDock(object control, DockStyle dock) {
            ((System.Windows.Forms.Control)control).Dock = dock;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLocation(object control, Point location) {
            ((System.Windows.Forms.Control)control).Location = location;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResourceById(int resourceId) {
            // Typed as object; the setters cast it to string, so a non-string result throws
            // InvalidCastException there.
            return Resources2.Strings.GetString(resourceId);
        }

        /// <summary>
        /// Has the same body as SetControlName and accepts any Control.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetName(object control, object controlName) {
            ((System.Windows.Forms.Control)control).Name = (string)controlName;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabIndex(object control, int tabIndex) {
            ((System.Windows.Forms.Control)control).TabIndex = tabIndex;
        }

        /// <summary>
        /// Throws InvalidCastException unless progressBar is a ProgressBar.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetProgressValue(object progressBar, int progressValue) {
            ((System.Windows.Forms.ProgressBar)progressBar).Value = progressValue;
        }

        /// <summary>
        /// The form scales its controls relative to this base size when its font differs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleBaseSize(object targetForm, System.Drawing.Size baseSize) {
            ((System.Windows.Forms.Form)targetForm).AutoScaleBaseSize = baseSize;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetClientSize(object targetForm, System.Drawing.Size clientSize) {
            ((System.Windows.Forms.Form)targetForm).ClientSize = clientSize;
        }

        /// <summary>
        /// Adding the bar to the form's collection makes the form its parent, which Dock Fill
        /// needs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddControl(object controls, object control) {
            ((System.Windows.Forms.Control.ControlCollection)controls).Add((System.Windows.Forms.Control)control);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResourceObject(object resourceManager, object resourceName) {
            // ResourceManager.GetObject returns null for a missing name, so the Icon cast then
            // yields null rather than throwing.
            return ((System.Resources.ResourceManager)resourceManager).GetObject((string)resourceName);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlName(object control, object controlName) {
            ((System.Windows.Forms.Control)control).Name = (string)controlName;
        }

        /// <summary>
        /// Applied when the form is first shown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetStartPosition(object targetForm, FormStartPosition startPosition) {
            ((System.Windows.Forms.Form)targetForm).StartPosition = startPosition;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetText(object control, object caption) {
            ((System.Windows.Forms.Control)control).Text = (string)caption;
        }

        /// <summary>
        /// Passing false defers pending layout until a later layout pass, such as when the form is
        /// shown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayout(object control, bool performLayout) {
            ((System.Windows.Forms.Control)control).ResumeLayout(performLayout);
        }
    #endregion
    }
}
