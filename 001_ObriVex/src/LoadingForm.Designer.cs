namespace ObriVex
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class LoadingForm
    {
        private IContainer components;
        private ProgressBar progBarStatus;
        private Timer tProgress;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LoadingForm));
            progBarStatus = new ProgressBar();
            tProgress = new Timer(components);
            SuspendLayout();
            
            // progBarStatus
            progBarStatus.ForeColor = Color.Blue;
            progBarStatus.Location = new Point(-4, -2);
            progBarStatus.Name = "progBarStatus";
            progBarStatus.Size = new Size(280, 21);
            progBarStatus.Step = 100;
            progBarStatus.Style = ProgressBarStyle.Marquee;
            progBarStatus.TabIndex = 0;
            
            // tProgress
            tProgress.Tick += tProgress_Tick;

            // LoadingForm
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(275, 18);
            ControlBox = false;
            Controls.Add(progBarStatus);
            // The caption goes before the border style: Mono's X11 driver fails drawing a
            // FixedSingle border without a control box when the caption is set after it.
            Text = "資料載入中 請稍候...";
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LoadingForm";
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Load += LoadingForm_Load;
            ResumeLayout(false);
        }
    }
}
