namespace DXLog.net
{
    partial class FrmSpectrumParams
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSpectrumParams));
            this.pnWaterfall = new System.Windows.Forms.Panel();
            this.ksWaterfallOpacity = new DXLog.net.KSlider();
            this.ksWaterfallOffset = new DXLog.net.KSlider();
            this.ksWaterfallGain = new DXLog.net.KSlider();
            this.lbWaterfallOpacity = new System.Windows.Forms.Label();
            this.lbWaterfallOpacityTitle = new System.Windows.Forms.Label();
            this.lbWaterfallOffset = new System.Windows.Forms.Label();
            this.lbWaterfallOffsetTitle = new System.Windows.Forms.Label();
            this.lbWaterfallGain = new System.Windows.Forms.Label();
            this.lbWaterfallGainTitle = new System.Windows.Forms.Label();
            this.lbDevice = new System.Windows.Forms.Label();
            this.lbFramerate = new System.Windows.Forms.Label();
            this.lbWaterfall = new System.Windows.Forms.Label();
            this.lbAmplitude = new System.Windows.Forms.Label();
            this.pnAmplitude = new System.Windows.Forms.Panel();
            this.ksAmplitudeDecay = new DXLog.net.KSlider();
            this.ksAmplitudeOpacity = new DXLog.net.KSlider();
            this.ksAmplitudeOffset = new DXLog.net.KSlider();
            this.ksAmplitudeGain = new DXLog.net.KSlider();
            this.lbAmplitudeDecay = new System.Windows.Forms.Label();
            this.lbAmplitudeDecayTitle = new System.Windows.Forms.Label();
            this.lbAmplitudeOpacity = new System.Windows.Forms.Label();
            this.lbAmplitudeOpacityTitle = new System.Windows.Forms.Label();
            this.lbAmplitudeOffset = new System.Windows.Forms.Label();
            this.lbAmplitudeOffsetTitle = new System.Windows.Forms.Label();
            this.lbAmplitudeGain = new System.Windows.Forms.Label();
            this.lbAmplitudeGainTitle = new System.Windows.Forms.Label();
            this.pnWaterfall.SuspendLayout();
            this.pnAmplitude.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnWaterfall
            // 
            this.pnWaterfall.Controls.Add(this.ksWaterfallOpacity);
            this.pnWaterfall.Controls.Add(this.ksWaterfallOffset);
            this.pnWaterfall.Controls.Add(this.ksWaterfallGain);
            this.pnWaterfall.Controls.Add(this.lbWaterfallOpacity);
            this.pnWaterfall.Controls.Add(this.lbWaterfallOpacityTitle);
            this.pnWaterfall.Controls.Add(this.lbWaterfallOffset);
            this.pnWaterfall.Controls.Add(this.lbWaterfallOffsetTitle);
            this.pnWaterfall.Controls.Add(this.lbWaterfallGain);
            this.pnWaterfall.Controls.Add(this.lbWaterfallGainTitle);
            resources.ApplyResources(this.pnWaterfall, "pnWaterfall");
            this.pnWaterfall.Name = "pnWaterfall";
            // 
            // ksWaterfallOpacity
            // 
            this.ksWaterfallOpacity.BackColor = System.Drawing.Color.Transparent;
            this.ksWaterfallOpacity.BarInnerColor = System.Drawing.Color.LightGray;
            this.ksWaterfallOpacity.BarPenColorBottom = System.Drawing.Color.Silver;
            this.ksWaterfallOpacity.BarPenColorTop = System.Drawing.Color.Gainsboro;
            this.ksWaterfallOpacity.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.ksWaterfallOpacity.DrawSemitransparentThumb = false;
            this.ksWaterfallOpacity.ElapsedInnerColor = System.Drawing.Color.LightGray;
            this.ksWaterfallOpacity.ElapsedPenColorBottom = System.Drawing.Color.Silver;
            this.ksWaterfallOpacity.ElapsedPenColorTop = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.ksWaterfallOpacity, "ksWaterfallOpacity");
            this.ksWaterfallOpacity.ForeColor = System.Drawing.Color.Black;
            this.ksWaterfallOpacity.LargeChange = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.ksWaterfallOpacity.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.ksWaterfallOpacity.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ksWaterfallOpacity.Name = "ksWaterfallOpacity";
            this.ksWaterfallOpacity.ScaleDivisions = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.ksWaterfallOpacity.ScaleSubDivisions = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.ksWaterfallOpacity.ShowDivisionsText = false;
            this.ksWaterfallOpacity.ShowSmallScale = false;
            this.ksWaterfallOpacity.SmallChange = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ksWaterfallOpacity.ThumbHotImage = global::DXLog.net.Properties.Resources.sliderBarPtr16;
            this.ksWaterfallOpacity.ThumbImage = global::DXLog.net.Properties.Resources.sliderBarPtr16;
            this.ksWaterfallOpacity.ThumbInnerColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(56)))), ((int)(((byte)(152)))));
            this.ksWaterfallOpacity.ThumbPenColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(56)))), ((int)(((byte)(152)))));
            this.ksWaterfallOpacity.ThumbRoundRectSize = new System.Drawing.Size(1, 1);
            this.ksWaterfallOpacity.ThumbSize = new System.Drawing.Size(16, 16);
            this.ksWaterfallOpacity.TickAdd = 0F;
            this.ksWaterfallOpacity.TickColor = System.Drawing.Color.Black;
            this.ksWaterfallOpacity.TickDivide = 1F;
            this.ksWaterfallOpacity.TickStyle = System.Windows.Forms.TickStyle.None;
            this.ksWaterfallOpacity.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.ksWaterfallOpacity.ValueChanged += new System.EventHandler(this.ksWaterfallOpacity_change);
            // 
            // ksWaterfallOffset
            // 
            this.ksWaterfallOffset.BackColor = System.Drawing.Color.Transparent;
            this.ksWaterfallOffset.BarInnerColor = System.Drawing.Color.LightGray;
            this.ksWaterfallOffset.BarPenColorBottom = System.Drawing.Color.Silver;
            this.ksWaterfallOffset.BarPenColorTop = System.Drawing.Color.Gainsboro;
            this.ksWaterfallOffset.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.ksWaterfallOffset.DrawSemitransparentThumb = false;
            this.ksWaterfallOffset.ElapsedInnerColor = System.Drawing.Color.LightGray;
            this.ksWaterfallOffset.ElapsedPenColorBottom = System.Drawing.Color.Silver;
            this.ksWaterfallOffset.ElapsedPenColorTop = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.ksWaterfallOffset, "ksWaterfallOffset");
            this.ksWaterfallOffset.ForeColor = System.Drawing.Color.Black;
            this.ksWaterfallOffset.LargeChange = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.ksWaterfallOffset.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.ksWaterfallOffset.Minimum = new decimal(new int[] {
            128,
            0,
            0,
            -2147483648});
            this.ksWaterfallOffset.Name = "ksWaterfallOffset";
            this.ksWaterfallOffset.ScaleDivisions = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.ksWaterfallOffset.ScaleSubDivisions = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.ksWaterfallOffset.ShowDivisionsText = false;
            this.ksWaterfallOffset.ShowSmallScale = false;
            this.ksWaterfallOffset.SmallChange = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ksWaterfallOffset.ThumbHotImage = global::DXLog.net.Properties.Resources.sliderBarPtr16;
            this.ksWaterfallOffset.ThumbImage = global::DXLog.net.Properties.Resources.sliderBarPtr16;
            this.ksWaterfallOffset.ThumbInnerColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(56)))), ((int)(((byte)(152)))));
            this.ksWaterfallOffset.ThumbPenColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(56)))), ((int)(((byte)(152)))));
            this.ksWaterfallOffset.ThumbRoundRectSize = new System.Drawing.Size(1, 1);
            this.ksWaterfallOffset.ThumbSize = new System.Drawing.Size(16, 16);
            this.ksWaterfallOffset.TickAdd = 0F;
            this.ksWaterfallOffset.TickColor = System.Drawing.Color.Black;
            this.ksWaterfallOffset.TickDivide = 1F;
            this.ksWaterfallOffset.TickStyle = System.Windows.Forms.TickStyle.None;
            this.ksWaterfallOffset.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ksWaterfallOffset.ValueChanged += new System.EventHandler(this.ksWaterfallOffset_change);
            // 
            // ksWaterfallGain
            // 
            resources.ApplyResources(this.ksWaterfallGain, "ksWaterfallGain");
            this.ksWaterfallGain.BackColor = System.Drawing.Color.Transparent;
            this.ksWaterfallGain.BarInnerColor = System.Drawing.Color.LightGray;
            this.ksWaterfallGain.BarPenColorBottom = System.Drawing.Color.Silver;
            this.ksWaterfallGain.BarPenColorTop = System.Drawing.Color.Gainsboro;
            this.ksWaterfallGain.BorderRoundRectSize = new System.Drawing.Size(1, 1);
            this.ksWaterfallGain.DrawSemitransparentThumb = false;
            this.ksWaterfallGain.ElapsedInnerColor = System.Drawing.Color.LightGray;
            this.ksWaterfallGain.ElapsedPenColorBottom = System.Drawing.Color.Silver;
            this.ksWaterfallGain.ElapsedPenColorTop = System.Drawing.Color.Gainsboro;
            this.ksWaterfallGain.ForeColor = System.Drawing.Color.Black;
            this.ksWaterfallGain.LargeChange = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.ksWaterfallGain.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.ksWaterfallGain.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ksWaterfallGain.Name = "ksWaterfallGain";
            this.ksWaterfallGain.ScaleDivisions = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.ksWaterfallGain.ScaleSubDivisions = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.ksWaterfallGain.ShowDivisionsText = false;
            this.ksWaterfallGain.ShowSmallScale = false;
            this.ksWaterfallGain.SmallChange = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ksWaterfallGain.ThumbHotImage = global::DXLog.net.Properties.Resources.sliderBarPtr16;
            this.ksWaterfallGain.ThumbImage = global::DXLog.net.Properties.Resources.sliderBarPtr16;
            this.ksWaterfallGain.ThumbInnerColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(56)))), ((int)(((byte)(152)))));
            this.ksWaterfallGain.ThumbPenColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(56)))), ((int)(((byte)(152)))));
            this.ksWaterfallGain.ThumbRoundRectSize = new System.Drawing.Size(1, 1);
            this.ksWaterfallGain.ThumbSize = new System.Drawing.Size(16, 16);
            this.ksWaterfallGain.TickAdd = 0F;
            this.ksWaterfallGain.TickColor = System.Drawing.Color.Black;
            this.ksWaterfallGain.TickDivide = 1F;
            this.ksWaterfallGain.TickStyle = System.Windows.Forms.TickStyle.None;
            this.ksWaterfallGain.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.ksWaterfallGain.ValueChanged += new System.EventHandler(this.ksWaterfallGain_change);
            // 
            // lbWaterfallOpacity
            // 
            resources.ApplyResources(this.lbWaterfallOpacity, "lbWaterfallOpacity");
            this.lbWaterfallOpacity.Name = "lbWaterfallOpacity";
            // 
            // lbWaterfallOpacityTitle
            // 
            resources.ApplyResources(this.lbWaterfallOpacityTitle, "lbWaterfallOpacityTitle");
            this.lbWaterfallOpacityTitle.Name = "lbWaterfallOpacityTitle";
            // 
            // lbWaterfallOffset
            // 
            resources.ApplyResources(this.lbWaterfallOffset, "lbWaterfallOffset");
            this.lbWaterfallOffset.Name = "lbWaterfallOffset";
            // 
            // lbWaterfallOffsetTitle
            // 
            resources.ApplyResources(this.lbWaterfallOffsetTitle, "lbWaterfallOffsetTitle");
            this.lbWaterfallOffsetTitle.Name = "lbWaterfallOffsetTitle";
            // 
            // lbWaterfallGain
            // 
            resources.ApplyResources(this.lbWaterfallGain, "lbWaterfallGain");
            this.lbWaterfallGain.Name = "lbWaterfallGain";
            // 
            // lbWaterfallGainTitle
            // 
            resources.ApplyResources(this.lbWaterfallGainTitle, "lbWaterfallGainTitle");
            this.lbWaterfallGainTitle.Name = "lbWaterfallGainTitle";
            // 
            // lbDevice
            // 
            resources.ApplyResources(this.lbDevice, "lbDevice");
            this.lbDevice.Name = "lbDevice";
            this.lbDevice.Click += new System.EventHandler(this.lbDevice_Click);
            // 
            // lbFramerate
            // 
            resources.ApplyResources(this.lbFramerate, "lbFramerate");
            this.lbFramerate.Name = "lbFramerate";
            this.lbFramerate.Click += new System.EventHandler(this.lbFramerate_Click);
            // 
            // lbWaterfall
            // 
            resources.ApplyResources(this.lbWaterfall, "lbWaterfall");
            this.lbWaterfall.Name = "lbWaterfall";
            // 
            // lbAmplitude
            // 
            resources.ApplyResources(this.lbAmplitude, "lbAmplitude");
            this.lbAmplitude.Name = "lbAmplitude";
            // 
            // pnAmplitude
            // 
            this.pnAmplitude.Controls.Add(this.ksAmplitudeDecay);
            this.pnAmplitude.Controls.Add(this.ksAmplitudeOpacity);
            this.pnAmplitude.Controls.Add(this.ksAmplitudeOffset);
            this.pnAmplitude.Controls.Add(this.ksAmplitudeGain);
            this.pnAmplitude.Controls.Add(this.lbAmplitudeDecay);
            this.pnAmplitude.Controls.Add(this.lbAmplitudeDecayTitle);
            this.pnAmplitude.Controls.Add(this.lbAmplitudeOpacity);
            this.pnAmplitude.Controls.Add(this.lbAmplitudeOpacityTitle);
            this.pnAmplitude.Controls.Add(this.lbAmplitudeOffset);
            this.pnAmplitude.Controls.Add(this.lbAmplitudeOffsetTitle);
            this.pnAmplitude.Controls.Add(this.lbAmplitudeGain);
            this.pnAmplitude.Controls.Add(this.lbAmplitudeGainTitle);
            resources.ApplyResources(this.pnAmplitude, "pnAmplitude");
            this.pnAmplitude.Name = "pnAmplitude";
            // 
            // ksAmplitudeDecay
            // 
            this.ksAmplitudeDecay.BackColor = System.Drawing.Color.Transparent;
            this.ksAmplitudeDecay.BarInnerColor = System.Drawing.Color.LightGray;
            this.ksAmplitudeDecay.BarPenColorBottom = System.Drawing.Color.Silver;
            this.ksAmplitudeDecay.BarPenColorTop = System.Drawing.Color.Gainsboro;
            this.ksAmplitudeDecay.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.ksAmplitudeDecay.Cursor = System.Windows.Forms.Cursors.Default;
            this.ksAmplitudeDecay.DrawSemitransparentThumb = false;
            this.ksAmplitudeDecay.ElapsedInnerColor = System.Drawing.Color.LightGray;
            this.ksAmplitudeDecay.ElapsedPenColorBottom = System.Drawing.Color.Silver;
            this.ksAmplitudeDecay.ElapsedPenColorTop = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.ksAmplitudeDecay, "ksAmplitudeDecay");
            this.ksAmplitudeDecay.ForeColor = System.Drawing.Color.Black;
            this.ksAmplitudeDecay.LargeChange = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ksAmplitudeDecay.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.ksAmplitudeDecay.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ksAmplitudeDecay.Name = "ksAmplitudeDecay";
            this.ksAmplitudeDecay.ScaleDivisions = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.ksAmplitudeDecay.ScaleSubDivisions = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.ksAmplitudeDecay.ShowDivisionsText = false;
            this.ksAmplitudeDecay.ShowSmallScale = false;
            this.ksAmplitudeDecay.SmallChange = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ksAmplitudeDecay.ThumbHotImage = global::DXLog.net.Properties.Resources.sliderBarPtr16;
            this.ksAmplitudeDecay.ThumbImage = global::DXLog.net.Properties.Resources.sliderBarPtr16;
            this.ksAmplitudeDecay.ThumbInnerColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(56)))), ((int)(((byte)(152)))));
            this.ksAmplitudeDecay.ThumbPenColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(56)))), ((int)(((byte)(152)))));
            this.ksAmplitudeDecay.ThumbRoundRectSize = new System.Drawing.Size(1, 1);
            this.ksAmplitudeDecay.ThumbSize = new System.Drawing.Size(16, 16);
            this.ksAmplitudeDecay.TickAdd = 0F;
            this.ksAmplitudeDecay.TickColor = System.Drawing.Color.Black;
            this.ksAmplitudeDecay.TickDivide = 1F;
            this.ksAmplitudeDecay.TickStyle = System.Windows.Forms.TickStyle.None;
            this.ksAmplitudeDecay.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.ksAmplitudeDecay.ValueChanged += new System.EventHandler(this.ksAmplitudeDecay_change);
            // 
            // ksAmplitudeOpacity
            // 
            this.ksAmplitudeOpacity.BackColor = System.Drawing.Color.Transparent;
            this.ksAmplitudeOpacity.BarInnerColor = System.Drawing.Color.LightGray;
            this.ksAmplitudeOpacity.BarPenColorBottom = System.Drawing.Color.Silver;
            this.ksAmplitudeOpacity.BarPenColorTop = System.Drawing.Color.Gainsboro;
            this.ksAmplitudeOpacity.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.ksAmplitudeOpacity.DrawSemitransparentThumb = false;
            this.ksAmplitudeOpacity.ElapsedInnerColor = System.Drawing.Color.LightGray;
            this.ksAmplitudeOpacity.ElapsedPenColorBottom = System.Drawing.Color.Silver;
            this.ksAmplitudeOpacity.ElapsedPenColorTop = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.ksAmplitudeOpacity, "ksAmplitudeOpacity");
            this.ksAmplitudeOpacity.ForeColor = System.Drawing.Color.Black;
            this.ksAmplitudeOpacity.LargeChange = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.ksAmplitudeOpacity.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.ksAmplitudeOpacity.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ksAmplitudeOpacity.MouseWheelBarPartitions = 16;
            this.ksAmplitudeOpacity.Name = "ksAmplitudeOpacity";
            this.ksAmplitudeOpacity.ScaleDivisions = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.ksAmplitudeOpacity.ScaleSubDivisions = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.ksAmplitudeOpacity.ShowDivisionsText = false;
            this.ksAmplitudeOpacity.ShowSmallScale = false;
            this.ksAmplitudeOpacity.SmallChange = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ksAmplitudeOpacity.ThumbHotImage = global::DXLog.net.Properties.Resources.sliderBarPtr16;
            this.ksAmplitudeOpacity.ThumbImage = global::DXLog.net.Properties.Resources.sliderBarPtr16;
            this.ksAmplitudeOpacity.ThumbInnerColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(56)))), ((int)(((byte)(152)))));
            this.ksAmplitudeOpacity.ThumbPenColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(56)))), ((int)(((byte)(152)))));
            this.ksAmplitudeOpacity.ThumbRoundRectSize = new System.Drawing.Size(1, 1);
            this.ksAmplitudeOpacity.ThumbSize = new System.Drawing.Size(16, 16);
            this.ksAmplitudeOpacity.TickAdd = 0F;
            this.ksAmplitudeOpacity.TickColor = System.Drawing.Color.Black;
            this.ksAmplitudeOpacity.TickDivide = 1F;
            this.ksAmplitudeOpacity.TickStyle = System.Windows.Forms.TickStyle.None;
            this.ksAmplitudeOpacity.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.ksAmplitudeOpacity.ValueChanged += new System.EventHandler(this.ksAmplitudeOpacity_change);
            // 
            // ksAmplitudeOffset
            // 
            this.ksAmplitudeOffset.BackColor = System.Drawing.Color.Transparent;
            this.ksAmplitudeOffset.BarInnerColor = System.Drawing.Color.LightGray;
            this.ksAmplitudeOffset.BarPenColorBottom = System.Drawing.Color.Silver;
            this.ksAmplitudeOffset.BarPenColorTop = System.Drawing.Color.Gainsboro;
            this.ksAmplitudeOffset.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.ksAmplitudeOffset.DrawSemitransparentThumb = false;
            this.ksAmplitudeOffset.ElapsedInnerColor = System.Drawing.Color.LightGray;
            this.ksAmplitudeOffset.ElapsedPenColorBottom = System.Drawing.Color.Silver;
            this.ksAmplitudeOffset.ElapsedPenColorTop = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.ksAmplitudeOffset, "ksAmplitudeOffset");
            this.ksAmplitudeOffset.ForeColor = System.Drawing.Color.Black;
            this.ksAmplitudeOffset.LargeChange = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.ksAmplitudeOffset.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.ksAmplitudeOffset.Minimum = new decimal(new int[] {
            128,
            0,
            0,
            -2147483648});
            this.ksAmplitudeOffset.Name = "ksAmplitudeOffset";
            this.ksAmplitudeOffset.ScaleDivisions = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.ksAmplitudeOffset.ScaleSubDivisions = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.ksAmplitudeOffset.ShowDivisionsText = false;
            this.ksAmplitudeOffset.ShowSmallScale = false;
            this.ksAmplitudeOffset.SmallChange = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ksAmplitudeOffset.ThumbHotImage = global::DXLog.net.Properties.Resources.sliderBarPtr16;
            this.ksAmplitudeOffset.ThumbImage = global::DXLog.net.Properties.Resources.sliderBarPtr16;
            this.ksAmplitudeOffset.ThumbInnerColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(56)))), ((int)(((byte)(152)))));
            this.ksAmplitudeOffset.ThumbPenColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(56)))), ((int)(((byte)(152)))));
            this.ksAmplitudeOffset.ThumbRoundRectSize = new System.Drawing.Size(1, 1);
            this.ksAmplitudeOffset.ThumbSize = new System.Drawing.Size(16, 16);
            this.ksAmplitudeOffset.TickAdd = 0F;
            this.ksAmplitudeOffset.TickColor = System.Drawing.Color.Black;
            this.ksAmplitudeOffset.TickDivide = 1F;
            this.ksAmplitudeOffset.TickStyle = System.Windows.Forms.TickStyle.None;
            this.ksAmplitudeOffset.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ksAmplitudeOffset.ValueChanged += new System.EventHandler(this.ksAmplitudeOffset_change);
            // 
            // ksAmplitudeGain
            // 
            resources.ApplyResources(this.ksAmplitudeGain, "ksAmplitudeGain");
            this.ksAmplitudeGain.BackColor = System.Drawing.Color.Transparent;
            this.ksAmplitudeGain.BarInnerColor = System.Drawing.Color.LightGray;
            this.ksAmplitudeGain.BarPenColorBottom = System.Drawing.Color.Silver;
            this.ksAmplitudeGain.BarPenColorTop = System.Drawing.Color.Gainsboro;
            this.ksAmplitudeGain.BorderRoundRectSize = new System.Drawing.Size(1, 1);
            this.ksAmplitudeGain.DrawSemitransparentThumb = false;
            this.ksAmplitudeGain.ElapsedInnerColor = System.Drawing.Color.LightGray;
            this.ksAmplitudeGain.ElapsedPenColorBottom = System.Drawing.Color.Silver;
            this.ksAmplitudeGain.ElapsedPenColorTop = System.Drawing.Color.Gainsboro;
            this.ksAmplitudeGain.ForeColor = System.Drawing.Color.Black;
            this.ksAmplitudeGain.LargeChange = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.ksAmplitudeGain.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.ksAmplitudeGain.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ksAmplitudeGain.Name = "ksAmplitudeGain";
            this.ksAmplitudeGain.ScaleDivisions = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.ksAmplitudeGain.ScaleSubDivisions = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.ksAmplitudeGain.ShowDivisionsText = false;
            this.ksAmplitudeGain.ShowSmallScale = false;
            this.ksAmplitudeGain.SmallChange = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ksAmplitudeGain.ThumbHotImage = global::DXLog.net.Properties.Resources.sliderBarPtr16;
            this.ksAmplitudeGain.ThumbImage = global::DXLog.net.Properties.Resources.sliderBarPtr16;
            this.ksAmplitudeGain.ThumbInnerColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(56)))), ((int)(((byte)(152)))));
            this.ksAmplitudeGain.ThumbPenColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(56)))), ((int)(((byte)(152)))));
            this.ksAmplitudeGain.ThumbRoundRectSize = new System.Drawing.Size(1, 1);
            this.ksAmplitudeGain.ThumbSize = new System.Drawing.Size(16, 16);
            this.ksAmplitudeGain.TickAdd = 0F;
            this.ksAmplitudeGain.TickColor = System.Drawing.Color.Black;
            this.ksAmplitudeGain.TickDivide = 1F;
            this.ksAmplitudeGain.TickStyle = System.Windows.Forms.TickStyle.None;
            this.ksAmplitudeGain.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.ksAmplitudeGain.ValueChanged += new System.EventHandler(this.ksAmplitudeGain_change);
            // 
            // lbAmplitudeDecay
            // 
            resources.ApplyResources(this.lbAmplitudeDecay, "lbAmplitudeDecay");
            this.lbAmplitudeDecay.Name = "lbAmplitudeDecay";
            // 
            // lbAmplitudeDecayTitle
            // 
            resources.ApplyResources(this.lbAmplitudeDecayTitle, "lbAmplitudeDecayTitle");
            this.lbAmplitudeDecayTitle.Name = "lbAmplitudeDecayTitle";
            // 
            // lbAmplitudeOpacity
            // 
            resources.ApplyResources(this.lbAmplitudeOpacity, "lbAmplitudeOpacity");
            this.lbAmplitudeOpacity.Name = "lbAmplitudeOpacity";
            // 
            // lbAmplitudeOpacityTitle
            // 
            resources.ApplyResources(this.lbAmplitudeOpacityTitle, "lbAmplitudeOpacityTitle");
            this.lbAmplitudeOpacityTitle.Name = "lbAmplitudeOpacityTitle";
            // 
            // lbAmplitudeOffset
            // 
            resources.ApplyResources(this.lbAmplitudeOffset, "lbAmplitudeOffset");
            this.lbAmplitudeOffset.Name = "lbAmplitudeOffset";
            // 
            // lbAmplitudeOffsetTitle
            // 
            resources.ApplyResources(this.lbAmplitudeOffsetTitle, "lbAmplitudeOffsetTitle");
            this.lbAmplitudeOffsetTitle.Name = "lbAmplitudeOffsetTitle";
            // 
            // lbAmplitudeGain
            // 
            resources.ApplyResources(this.lbAmplitudeGain, "lbAmplitudeGain");
            this.lbAmplitudeGain.Name = "lbAmplitudeGain";
            // 
            // lbAmplitudeGainTitle
            // 
            resources.ApplyResources(this.lbAmplitudeGainTitle, "lbAmplitudeGainTitle");
            this.lbAmplitudeGainTitle.Name = "lbAmplitudeGainTitle";
            // 
            // FrmSpectrumParams
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbAmplitude);
            this.Controls.Add(this.pnAmplitude);
            this.Controls.Add(this.lbWaterfall);
            this.Controls.Add(this.lbFramerate);
            this.Controls.Add(this.lbDevice);
            this.Controls.Add(this.pnWaterfall);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSpectrumParams";
            this.Resize += new System.EventHandler(this.handle_ResizeEvent);
            this.pnWaterfall.ResumeLayout(false);
            this.pnWaterfall.PerformLayout();
            this.pnAmplitude.ResumeLayout(false);
            this.pnAmplitude.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnWaterfall;
        private System.Windows.Forms.Label lbWaterfallGainTitle;
        private System.Windows.Forms.Label lbDevice;
        private System.Windows.Forms.Label lbFramerate;
        private System.Windows.Forms.Label lbWaterfall;
        private System.Windows.Forms.Label lbWaterfallGain;
        private System.Windows.Forms.Label lbWaterfallOffset;
        private System.Windows.Forms.Label lbWaterfallOffsetTitle;
        private System.Windows.Forms.Label lbWaterfallOpacity;
        private System.Windows.Forms.Label lbWaterfallOpacityTitle;
        private System.Windows.Forms.Label lbAmplitude;
        private System.Windows.Forms.Panel pnAmplitude;
        private System.Windows.Forms.Label lbAmplitudeOpacity;
        private System.Windows.Forms.Label lbAmplitudeOpacityTitle;
        private System.Windows.Forms.Label lbAmplitudeOffset;
        private System.Windows.Forms.Label lbAmplitudeOffsetTitle;
        private System.Windows.Forms.Label lbAmplitudeGain;
        private System.Windows.Forms.Label lbAmplitudeGainTitle;
        private System.Windows.Forms.Label lbAmplitudeDecay;
        private System.Windows.Forms.Label lbAmplitudeDecayTitle;
        private DXLog.net.KSlider ksWaterfallGain;
        private DXLog.net.KSlider ksAmplitudeGain;
        private DXLog.net.KSlider ksWaterfallOffset;
        private DXLog.net.KSlider ksWaterfallOpacity;
        private DXLog.net.KSlider ksAmplitudeOffset;
        private DXLog.net.KSlider ksAmplitudeOpacity;
        private DXLog.net.KSlider ksAmplitudeDecay;
    }
}
