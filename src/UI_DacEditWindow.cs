using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QG40NConfiguratorToolX86
{
    public class UI_DacEditWindow : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private System.Windows.Forms.Button CancButton;
        private System.Windows.Forms.Label RangeLabelA;
        private System.Windows.Forms.Button SaveToSensorButton;
        private System.Windows.Forms.Button SaveToBatchFile;
        private System.Windows.Forms.TextBox RangetextBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label InverseOutputCRadioButtonLabel;
        private System.Windows.Forms.Panel OutputZContainer;
        private System.Windows.Forms.RadioButton InverseOutputCNoRadioButton;
        private System.Windows.Forms.RadioButton InverseOutputCYesRadioButton;
        private System.Windows.Forms.Label InverseOutputBRadioButtonLabel;
        private System.Windows.Forms.Panel OutputYContainer;
        private System.Windows.Forms.RadioButton InverseOutputBNoRadioButton;
        private System.Windows.Forms.RadioButton InverseOutputBYesRadioButton;
        private System.Windows.Forms.Label InverseOutputARadioButtonLabel;
        private System.Windows.Forms.Panel OutputXContainer;
        private System.Windows.Forms.RadioButton InverseOutputANoRadioButton;
        private System.Windows.Forms.RadioButton InverseOutputAYesRadioButton;
        private System.Windows.Forms.Label FeedBackLabel;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Button RestoreConfigurationButton;
        private System.Windows.Forms.Label FilterValueLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TrackBar FilterTrackBar;
        private System.Windows.Forms.Label UnitsRangeLabel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox FilterFactorTextBox;
        private System.Windows.Forms.Panel BesselFilterContainer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton BesselFilterEnableRadioButton;
        private System.Windows.Forms.RadioButton BesselFilterDisableRadioButton;
        private System.Windows.Forms.Label RangeInformationLabel;
        private System.Windows.Forms.Label PlusminusLabel;
        private System.Windows.Forms.Label FilterCutOffFrequencyLabel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox UserFieldGroupBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox UserInformationTextBox;
        private bool FormIsLoaded;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::QG40NConfiguratorToolX86.UI_DacEditWindow));
            this.CancButton = new System.Windows.Forms.Button();
            this.RangeLabelA = new System.Windows.Forms.Label();
            this.SaveToSensorButton = new System.Windows.Forms.Button();
            this.SaveToBatchFile = new System.Windows.Forms.Button();
            this.RangetextBox = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.RangeInformationLabel = new System.Windows.Forms.Label();
            this.PlusminusLabel = new System.Windows.Forms.Label();
            this.UnitsRangeLabel = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.FilterCutOffFrequencyLabel = new System.Windows.Forms.Label();
            this.BesselFilterContainer = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.BesselFilterEnableRadioButton = new System.Windows.Forms.RadioButton();
            this.BesselFilterDisableRadioButton = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.FilterFactorTextBox = new System.Windows.Forms.TextBox();
            this.FilterValueLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.FilterTrackBar = new System.Windows.Forms.TrackBar();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.OutputZContainer = new System.Windows.Forms.Panel();
            this.InverseOutputCRadioButtonLabel = new System.Windows.Forms.Label();
            this.InverseOutputCNoRadioButton = new System.Windows.Forms.RadioButton();
            this.InverseOutputCYesRadioButton = new System.Windows.Forms.RadioButton();
            this.OutputYContainer = new System.Windows.Forms.Panel();
            this.InverseOutputBNoRadioButton = new System.Windows.Forms.RadioButton();
            this.InverseOutputBYesRadioButton = new System.Windows.Forms.RadioButton();
            this.InverseOutputBRadioButtonLabel = new System.Windows.Forms.Label();
            this.OutputXContainer = new System.Windows.Forms.Panel();
            this.InverseOutputANoRadioButton = new System.Windows.Forms.RadioButton();
            this.InverseOutputAYesRadioButton = new System.Windows.Forms.RadioButton();
            this.InverseOutputARadioButtonLabel = new System.Windows.Forms.Label();
            this.FeedBackLabel = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.RestoreConfigurationButton = new System.Windows.Forms.Button();
            this.UserFieldGroupBox = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.UserInformationTextBox = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.BesselFilterContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FilterTrackBar)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.OutputZContainer.SuspendLayout();
            this.OutputYContainer.SuspendLayout();
            this.OutputXContainer.SuspendLayout();
            this.UserFieldGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // CancButton
            // 
            this.CancButton.Location = new System.Drawing.Point(432, 361);
            this.CancButton.Name = "CancButton";
            this.CancButton.Size = new System.Drawing.Size(130, 23);
            this.CancButton.TabIndex = 0;
            this.CancButton.Text = " Close";
            this.CancButton.UseVisualStyleBackColor = true;
            this.CancButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // RangeLabelA
            // 
            this.RangeLabelA.AutoSize = true;
            this.RangeLabelA.Location = new System.Drawing.Point(6, 26);
            this.RangeLabelA.Name = "RangeLabelA";
            this.RangeLabelA.Size = new System.Drawing.Size(104, 13);
            this.RangeLabelA.TabIndex = 6;
            this.RangeLabelA.Text = "Acceleration Range:";
            // 
            // SaveToSensorButton
            // 
            this.SaveToSensorButton.Location = new System.Drawing.Point(291, 361);
            this.SaveToSensorButton.Name = "SaveToSensorButton";
            this.SaveToSensorButton.Size = new System.Drawing.Size(130, 23);
            this.SaveToSensorButton.TabIndex = 9;
            this.SaveToSensorButton.Text = "Save to sensor";
            this.SaveToSensorButton.UseVisualStyleBackColor = true;
            this.SaveToSensorButton.Click += new System.EventHandler(this.SaveToSensorButton_Click);
            // 
            // SaveToBatchFile
            // 
            this.SaveToBatchFile.Location = new System.Drawing.Point(152, 361);
            this.SaveToBatchFile.Name = "SaveToBatchFile";
            this.SaveToBatchFile.Size = new System.Drawing.Size(130, 23);
            this.SaveToBatchFile.TabIndex = 10;
            this.SaveToBatchFile.Text = "Save config file";
            this.SaveToBatchFile.UseVisualStyleBackColor = true;
            this.SaveToBatchFile.Click += new System.EventHandler(this.SaveToBatchFile_Click);
            // 
            // RangetextBox
            // 
            this.RangetextBox.Location = new System.Drawing.Point(26, 42);
            this.RangetextBox.Name = "RangetextBox";
            this.RangetextBox.Size = new System.Drawing.Size(67, 20);
            this.RangetextBox.TabIndex = 1;
            this.RangetextBox.TextChanged += new System.EventHandler(this.RangetextBox_TextChanged);
            this.RangetextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RangetextBox_KeyDown);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.RangeInformationLabel);
            this.groupBox1.Controls.Add(this.PlusminusLabel);
            this.groupBox1.Controls.Add(this.UnitsRangeLabel);
            this.groupBox1.Controls.Add(this.RangetextBox);
            this.groupBox1.Controls.Add(this.RangeLabelA);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(255, 125);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Edit range";
            // 
            // RangeInformationLabel
            // 
            this.RangeInformationLabel.AutoSize = true;
            this.RangeInformationLabel.Location = new System.Drawing.Point(6, 65);
            this.RangeInformationLabel.Name = "RangeInformationLabel";
            this.RangeInformationLabel.Size = new System.Drawing.Size(137, 13);
            this.RangeInformationLabel.TabIndex = 43;
            this.RangeInformationLabel.Text = "(Value up to 179,9, or 360°)";
            // 
            // PlusminusLabel
            // 
            this.PlusminusLabel.AutoSize = true;
            this.PlusminusLabel.Location = new System.Drawing.Point(6, 45);
            this.PlusminusLabel.Name = "PlusminusLabel";
            this.PlusminusLabel.Size = new System.Drawing.Size(13, 13);
            this.PlusminusLabel.TabIndex = 42;
            this.PlusminusLabel.Text = "±";
            // 
            // UnitsRangeLabel
            // 
            this.UnitsRangeLabel.AutoSize = true;
            this.UnitsRangeLabel.Location = new System.Drawing.Point(99, 45);
            this.UnitsRangeLabel.Name = "UnitsRangeLabel";
            this.UnitsRangeLabel.Size = new System.Drawing.Size(31, 13);
            this.UnitsRangeLabel.TabIndex = 20;
            this.UnitsRangeLabel.Text = "Units";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.FilterCutOffFrequencyLabel);
            this.groupBox2.Controls.Add(this.BesselFilterContainer);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.FilterFactorTextBox);
            this.groupBox2.Controls.Add(this.FilterValueLabel);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.FilterTrackBar);
            this.groupBox2.Location = new System.Drawing.Point(12, 143);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(288, 165);
            this.groupBox2.TabIndex = 15;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Filtering (applied on all outputs)";
            // 
            // FilterCutOffFrequencyLabel
            // 
            this.FilterCutOffFrequencyLabel.AutoSize = true;
            this.FilterCutOffFrequencyLabel.Location = new System.Drawing.Point(96, 107);
            this.FilterCutOffFrequencyLabel.Name = "FilterCutOffFrequencyLabel";
            this.FilterCutOffFrequencyLabel.Size = new System.Drawing.Size(38, 13);
            this.FilterCutOffFrequencyLabel.TabIndex = 45;
            this.FilterCutOffFrequencyLabel.Text = "100Hz";
            // 
            // BesselFilterContainer
            // 
            this.BesselFilterContainer.Controls.Add(this.label1);
            this.BesselFilterContainer.Controls.Add(this.BesselFilterEnableRadioButton);
            this.BesselFilterContainer.Controls.Add(this.BesselFilterDisableRadioButton);
            this.BesselFilterContainer.Location = new System.Drawing.Point(3, 133);
            this.BesselFilterContainer.Name = "BesselFilterContainer";
            this.BesselFilterContainer.Size = new System.Drawing.Size(252, 26);
            this.BesselFilterContainer.TabIndex = 29;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "Input filter";
            // 
            // BesselFilterEnableRadioButton
            // 
            this.BesselFilterEnableRadioButton.AutoSize = true;
            this.BesselFilterEnableRadioButton.Location = new System.Drawing.Point(87, 4);
            this.BesselFilterEnableRadioButton.Name = "BesselFilterEnableRadioButton";
            this.BesselFilterEnableRadioButton.Size = new System.Drawing.Size(58, 17);
            this.BesselFilterEnableRadioButton.TabIndex = 9;
            this.BesselFilterEnableRadioButton.TabStop = true;
            this.BesselFilterEnableRadioButton.Text = "Enable";
            this.BesselFilterEnableRadioButton.UseVisualStyleBackColor = true;
            // 
            // BesselFilterDisableRadioButton
            // 
            this.BesselFilterDisableRadioButton.AutoSize = true;
            this.BesselFilterDisableRadioButton.Location = new System.Drawing.Point(168, 4);
            this.BesselFilterDisableRadioButton.Name = "BesselFilterDisableRadioButton";
            this.BesselFilterDisableRadioButton.Size = new System.Drawing.Size(60, 17);
            this.BesselFilterDisableRadioButton.TabIndex = 10;
            this.BesselFilterDisableRadioButton.TabStop = true;
            this.BesselFilterDisableRadioButton.Text = "Disable";
            this.BesselFilterDisableRadioButton.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 107);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 13);
            this.label5.TabIndex = 44;
            this.label5.Text = "Frequency:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(209, 81);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(20, 13);
            this.label4.TabIndex = 41;
            this.label4.Text = "ms";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 81);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(86, 13);
            this.label3.TabIndex = 40;
            this.label3.Text = "Output filter time:";
            // 
            // FilterFactorTextBox
            // 
            this.FilterFactorTextBox.Location = new System.Drawing.Point(99, 78);
            this.FilterFactorTextBox.Name = "FilterFactorTextBox";
            this.FilterFactorTextBox.Size = new System.Drawing.Size(104, 20);
            this.FilterFactorTextBox.TabIndex = 8;
            this.FilterFactorTextBox.TextChanged += new System.EventHandler(this.FilterFactorTextBox_TextChanged);
            this.FilterFactorTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FilterFactorTextBox_KeyDown);
            // 
            // FilterValueLabel
            // 
            this.FilterValueLabel.AutoSize = true;
            this.FilterValueLabel.Location = new System.Drawing.Point(209, 30);
            this.FilterValueLabel.Name = "FilterValueLabel";
            this.FilterValueLabel.Size = new System.Drawing.Size(57, 13);
            this.FilterValueLabel.TabIndex = 38;
            this.FilterValueLabel.Text = "No filtering";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 30);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 13);
            this.label2.TabIndex = 37;
            this.label2.Text = "Static noise filter:";
            // 
            // FilterTrackBar
            // 
            this.FilterTrackBar.Location = new System.Drawing.Point(99, 30);
            this.FilterTrackBar.Name = "FilterTrackBar";
            this.FilterTrackBar.Size = new System.Drawing.Size(104, 45);
            this.FilterTrackBar.TabIndex = 35;
            this.FilterTrackBar.Scroll += new System.EventHandler(this.FilterTrackBar_Scroll);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.OutputZContainer);
            this.groupBox4.Controls.Add(this.OutputYContainer);
            this.groupBox4.Controls.Add(this.OutputXContainer);
            this.groupBox4.Location = new System.Drawing.Point(276, 12);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(281, 125);
            this.groupBox4.TabIndex = 18;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Inverse transfer characteristic";
            // 
            // OutputZContainer
            // 
            this.OutputZContainer.Controls.Add(this.InverseOutputCRadioButtonLabel);
            this.OutputZContainer.Controls.Add(this.InverseOutputCNoRadioButton);
            this.OutputZContainer.Controls.Add(this.InverseOutputCYesRadioButton);
            this.OutputZContainer.Location = new System.Drawing.Point(0, 83);
            this.OutputZContainer.Name = "OutputZContainer";
            this.OutputZContainer.Size = new System.Drawing.Size(252, 26);
            this.OutputZContainer.TabIndex = 28;
            // 
            // InverseOutputCRadioButtonLabel
            // 
            this.InverseOutputCRadioButtonLabel.AutoSize = true;
            this.InverseOutputCRadioButtonLabel.Location = new System.Drawing.Point(14, 5);
            this.InverseOutputCRadioButtonLabel.Name = "InverseOutputCRadioButtonLabel";
            this.InverseOutputCRadioButtonLabel.Size = new System.Drawing.Size(52, 13);
            this.InverseOutputCRadioButtonLabel.TabIndex = 20;
            this.InverseOutputCRadioButtonLabel.Text = "Output Z:";
            // 
            // InverseOutputCNoRadioButton
            // 
            this.InverseOutputCNoRadioButton.AutoSize = true;
            this.InverseOutputCNoRadioButton.Location = new System.Drawing.Point(87, 4);
            this.InverseOutputCNoRadioButton.Name = "InverseOutputCNoRadioButton";
            this.InverseOutputCNoRadioButton.Size = new System.Drawing.Size(58, 17);
            this.InverseOutputCNoRadioButton.TabIndex = 6;
            this.InverseOutputCNoRadioButton.TabStop = true;
            this.InverseOutputCNoRadioButton.Text = "Normal";
            this.InverseOutputCNoRadioButton.UseVisualStyleBackColor = true;
            // 
            // InverseOutputCYesRadioButton
            // 
            this.InverseOutputCYesRadioButton.AutoSize = true;
            this.InverseOutputCYesRadioButton.Location = new System.Drawing.Point(168, 4);
            this.InverseOutputCYesRadioButton.Name = "InverseOutputCYesRadioButton";
            this.InverseOutputCYesRadioButton.Size = new System.Drawing.Size(60, 17);
            this.InverseOutputCYesRadioButton.TabIndex = 7;
            this.InverseOutputCYesRadioButton.TabStop = true;
            this.InverseOutputCYesRadioButton.Text = "Inverse";
            this.InverseOutputCYesRadioButton.UseVisualStyleBackColor = true;
            this.InverseOutputCYesRadioButton.CheckedChanged += new System.EventHandler(this.InverseOutputCYesRadioButton_CheckedChanged);
            // 
            // OutputYContainer
            // 
            this.OutputYContainer.Controls.Add(this.InverseOutputBNoRadioButton);
            this.OutputYContainer.Controls.Add(this.InverseOutputBYesRadioButton);
            this.OutputYContainer.Controls.Add(this.InverseOutputBRadioButtonLabel);
            this.OutputYContainer.Location = new System.Drawing.Point(0, 51);
            this.OutputYContainer.Name = "OutputYContainer";
            this.OutputYContainer.Size = new System.Drawing.Size(252, 26);
            this.OutputYContainer.TabIndex = 28;
            // 
            // InverseOutputBNoRadioButton
            // 
            this.InverseOutputBNoRadioButton.AutoSize = true;
            this.InverseOutputBNoRadioButton.Location = new System.Drawing.Point(86, 4);
            this.InverseOutputBNoRadioButton.Name = "InverseOutputBNoRadioButton";
            this.InverseOutputBNoRadioButton.Size = new System.Drawing.Size(58, 17);
            this.InverseOutputBNoRadioButton.TabIndex = 4;
            this.InverseOutputBNoRadioButton.TabStop = true;
            this.InverseOutputBNoRadioButton.Text = "Normal";
            this.InverseOutputBNoRadioButton.UseVisualStyleBackColor = true;
            // 
            // InverseOutputBYesRadioButton
            // 
            this.InverseOutputBYesRadioButton.AutoSize = true;
            this.InverseOutputBYesRadioButton.Location = new System.Drawing.Point(168, 3);
            this.InverseOutputBYesRadioButton.Name = "InverseOutputBYesRadioButton";
            this.InverseOutputBYesRadioButton.Size = new System.Drawing.Size(60, 17);
            this.InverseOutputBYesRadioButton.TabIndex = 5;
            this.InverseOutputBYesRadioButton.TabStop = true;
            this.InverseOutputBYesRadioButton.Text = "Inverse";
            this.InverseOutputBYesRadioButton.UseVisualStyleBackColor = true;
            this.InverseOutputBYesRadioButton.CheckedChanged += new System.EventHandler(this.InverseOutputBYesRadioButton_CheckedChanged);
            // 
            // InverseOutputBRadioButtonLabel
            // 
            this.InverseOutputBRadioButtonLabel.AutoSize = true;
            this.InverseOutputBRadioButtonLabel.Location = new System.Drawing.Point(14, 5);
            this.InverseOutputBRadioButtonLabel.Name = "InverseOutputBRadioButtonLabel";
            this.InverseOutputBRadioButtonLabel.Size = new System.Drawing.Size(52, 13);
            this.InverseOutputBRadioButtonLabel.TabIndex = 19;
            this.InverseOutputBRadioButtonLabel.Text = "Output Y:";
            // 
            // OutputXContainer
            // 
            this.OutputXContainer.Controls.Add(this.InverseOutputANoRadioButton);
            this.OutputXContainer.Controls.Add(this.InverseOutputAYesRadioButton);
            this.OutputXContainer.Controls.Add(this.InverseOutputARadioButtonLabel);
            this.OutputXContainer.Location = new System.Drawing.Point(0, 19);
            this.OutputXContainer.Name = "OutputXContainer";
            this.OutputXContainer.Size = new System.Drawing.Size(252, 26);
            this.OutputXContainer.TabIndex = 1;
            // 
            // InverseOutputANoRadioButton
            // 
            this.InverseOutputANoRadioButton.AutoSize = true;
            this.InverseOutputANoRadioButton.Location = new System.Drawing.Point(86, 4);
            this.InverseOutputANoRadioButton.Name = "InverseOutputANoRadioButton";
            this.InverseOutputANoRadioButton.Size = new System.Drawing.Size(58, 17);
            this.InverseOutputANoRadioButton.TabIndex = 2;
            this.InverseOutputANoRadioButton.TabStop = true;
            this.InverseOutputANoRadioButton.Text = "Normal";
            this.InverseOutputANoRadioButton.UseVisualStyleBackColor = true;
            // 
            // InverseOutputAYesRadioButton
            // 
            this.InverseOutputAYesRadioButton.AutoSize = true;
            this.InverseOutputAYesRadioButton.Location = new System.Drawing.Point(168, 5);
            this.InverseOutputAYesRadioButton.Name = "InverseOutputAYesRadioButton";
            this.InverseOutputAYesRadioButton.Size = new System.Drawing.Size(60, 17);
            this.InverseOutputAYesRadioButton.TabIndex = 3;
            this.InverseOutputAYesRadioButton.TabStop = true;
            this.InverseOutputAYesRadioButton.Text = "Inverse";
            this.InverseOutputAYesRadioButton.UseVisualStyleBackColor = true;
            this.InverseOutputAYesRadioButton.CheckedChanged += new System.EventHandler(this.InverseOutputAYesRadioButton_CheckedChanged);
            // 
            // InverseOutputARadioButtonLabel
            // 
            this.InverseOutputARadioButtonLabel.AutoSize = true;
            this.InverseOutputARadioButtonLabel.Location = new System.Drawing.Point(14, 5);
            this.InverseOutputARadioButtonLabel.Name = "InverseOutputARadioButtonLabel";
            this.InverseOutputARadioButtonLabel.Size = new System.Drawing.Size(52, 13);
            this.InverseOutputARadioButtonLabel.TabIndex = 18;
            this.InverseOutputARadioButtonLabel.Text = "Output X:";
            // 
            // FeedBackLabel
            // 
            this.FeedBackLabel.AutoSize = true;
            this.FeedBackLabel.Location = new System.Drawing.Point(243, 386);
            this.FeedBackLabel.Name = "FeedBackLabel";
            this.FeedBackLabel.Size = new System.Drawing.Size(84, 13);
            this.FeedBackLabel.TabIndex = 34;
            this.FeedBackLabel.Text = "Feedback Label";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(195, 342);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(132, 13);
            this.label18.TabIndex = 33;
            this.label18.Text = "When cursor is in text box:";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(323, 342);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(239, 13);
            this.label17.TabIndex = 32;
            this.label17.Text = "Hit <Enter> to confirm value, or <ESC> to cancel ";
            // 
            // RestoreConfigurationButton
            // 
            this.RestoreConfigurationButton.Location = new System.Drawing.Point(12, 361);
            this.RestoreConfigurationButton.Name = "RestoreConfigurationButton";
            this.RestoreConfigurationButton.Size = new System.Drawing.Size(130, 23);
            this.RestoreConfigurationButton.TabIndex = 31;
            this.RestoreConfigurationButton.Text = "Undo changes";
            this.RestoreConfigurationButton.UseVisualStyleBackColor = true;
            this.RestoreConfigurationButton.Click += new System.EventHandler(this.RestoreConfigurationButton_Click);
            // 
            // UserFieldGroupBox
            // 
            this.UserFieldGroupBox.Controls.Add(this.label6);
            this.UserFieldGroupBox.Controls.Add(this.UserInformationTextBox);
            this.UserFieldGroupBox.Location = new System.Drawing.Point(306, 143);
            this.UserFieldGroupBox.Name = "UserFieldGroupBox";
            this.UserFieldGroupBox.Size = new System.Drawing.Size(251, 165);
            this.UserFieldGroupBox.TabIndex = 35;
            this.UserFieldGroupBox.TabStop = false;
            this.UserFieldGroupBox.Text = "User information";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 30);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(86, 13);
            this.label6.TabIndex = 38;
            this.label6.Text = "User information:";
            // 
            // UserInformationTextBox
            // 
            this.UserInformationTextBox.Location = new System.Drawing.Point(109, 27);
            this.UserInformationTextBox.MaxLength = 30;
            this.UserInformationTextBox.Name = "UserInformationTextBox";
            this.UserInformationTextBox.Size = new System.Drawing.Size(136, 20);
            this.UserInformationTextBox.TabIndex = 0;
            this.UserInformationTextBox.TextChanged += new System.EventHandler(this.UserInformationTextBox_TextChanged);
            this.UserInformationTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UserInformationTextBox_KeyDown);
            // 
            // UI_DacEditWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(569, 404);
            this.Controls.Add(this.UserFieldGroupBox);
            this.Controls.Add(this.FeedBackLabel);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.RestoreConfigurationButton);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.SaveToBatchFile);
            this.Controls.Add(this.SaveToSensorButton);
            this.Controls.Add(this.CancButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "UI_DacEditWindow";
            this.Text = "Edit sensor configuration | Acceleration";
            this.Load += new System.EventHandler(this.UI_DacEditWindow_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditWindow_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.BesselFilterContainer.ResumeLayout(false);
            this.BesselFilterContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FilterTrackBar)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.OutputZContainer.ResumeLayout(false);
            this.OutputZContainer.PerformLayout();
            this.OutputYContainer.ResumeLayout(false);
            this.OutputYContainer.PerformLayout();
            this.OutputXContainer.ResumeLayout(false);
            this.OutputXContainer.PerformLayout();
            this.UserFieldGroupBox.ResumeLayout(false);
            this.UserFieldGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// FormIsLoaded is set only after SetupForm, so the initial values do not count as edits.
        /// </summary>
        public UI_DacEditWindow()
        {
            InitializeComponent();
            this.MaximizeBox = false;
            SetupForm();

            FormIsLoaded = true;
        }
        /// <summary>
        /// Loads the buffers from the register file. It must run before the form is built, since
        /// SetupForm converts StaticLowPassFilterBand and, on inclination sensors, InclinationRange
        /// to numbers, and an empty string throws.
        /// </summary>
        public static void RegisterCurrentConfiguration()
        {
            string range = "";
            if (ThisSensor.V13_OrLater)
            {
                BufferedRegisters.BesselFilterEnable = QG40NInterfaceApplication.GetRegisterFromFile("1016");
            }

            if (ThisSensor.HasUserField)
            {
                BufferedRegisters.UserInformation = QG40NInterfaceApplication.GetRegisterFromFile("1001");
            }

            BufferedRegisters.StaticLowPassFilterEnable = QG40NInterfaceApplication.GetRegisterFromFile("1075");
            BufferedRegisters.StaticLowPassFilterBand = QG40NInterfaceApplication.GetRegisterFromFile("1080");
            BufferedRegisters.StaticLowPassFilterFactor = QG40NInterfaceApplication.GetRegisterFromFile("1085");
            BufferedRegisters.FilterFactor = QG40NInterfaceApplication.GetRegisterFromFile("1105");
            if (ThisSensor.IsInclino)
            {
                BufferedRegisters.InclinationRange = QG40NInterfaceApplication.GetRegisterFromFile("1303");
                range = BufferedRegisters.InclinationRange;
            }
            else
            {
                BufferedRegisters.AccelerationRange = QG40NInterfaceApplication.GetRegisterFromFile("1013");
                range = BufferedRegisters.AccelerationRange;
            }
            BufferedRegisters.DacReverseOutputA = QG40NInterfaceApplication.GetRegisterFromFile("1304");
            BufferedRegisters.DacReverseOutputB = QG40NInterfaceApplication.GetRegisterFromFile("1309");
            BufferedRegisters.DacReverseOutputC = QG40NInterfaceApplication.GetRegisterFromFile("1314");

            // The Escape and invalid-input fallbacks start from the values just loaded, before any
            // edit.
            FilterFactorLast = QG40NInterfaceApplication.CalculateMafTime(BufferedRegisters.FilterFactor);
            if (ThisSensor.IsInclino)
            {
                RangeLast = QG40NInterfaceApplication.DivideString(BufferedRegisters.InclinationRange, 100);
            }
            else
            {
                RangeLast = QG40NInterfaceApplication.DivideString(BufferedRegisters.AccelerationRange, 100);
            }
            BufferedRegisters.FilterFactor = QG40NInterfaceApplication.GetRegisterFromFile("1105");
            // Without a product name, the calibrated range is taken from the range now set, in
            // units rather than hundredths.
            if (!ThisSensor.HasProductName)
            {
                ThisSensor.CalibratedRange = QG40NInterfaceApplication.DivideString(range, 100);
            }
        }
        private void SetupForm()
        {
            FeedBackLabel.Text = "";
            if (ThisSensor.IsInclino)
            {
                int range = Convert.ToInt32(BufferedRegisters.InclinationRange);
                // 17990 is 179,90 in hundredths; anything above it is the full-circle setting.
                if (range > 17990)
                {
                    RangetextBox.Text = "360,0";
                    RangeLast = "360,0";
                    PlusminusLabel.Hide();
                }
                else
                {
                    PlusminusLabel.Show();
                    double temp = range / 100.0;
                    RangetextBox.Text = temp.ToString("0.0");
                }
                RangeLabelA.Text = "Inclination range";
            }
            else
            {
                PlusminusLabel.Hide();
                RangetextBox.Text = QG40NInterfaceApplication.DivideString(BufferedRegisters.AccelerationRange, 100, "0.00");
                RangeLabelA.Text = "Acceleration range";

                // Acceleration has no ± sign and no info text, so the box and unit label move left
                // into the freed space.
                RangeInformationLabel.Hide();
                RangetextBox.Left = 9;
                UnitsRangeLabel.Left = 90;
            }
            UnitsRangeLabel.Text = ThisSensor.units;
            // Any value other than "1" shows as Normal.
            if (BufferedRegisters.DacReverseOutputA == "1")
            {
                InverseOutputAYesRadioButton.Checked = true;
            }
            else
            {
                InverseOutputANoRadioButton.Checked = true;
            }
            if (BufferedRegisters.DacReverseOutputB == "1")
            {
                InverseOutputBYesRadioButton.Checked = true;
            }
            else
            {
                InverseOutputBNoRadioButton.Checked = true;
            }
            if (BufferedRegisters.DacReverseOutputC == "1")
            {
                InverseOutputCYesRadioButton.Checked = true;
            }
            else
            {
                InverseOutputCNoRadioButton.Checked = true;
            }
            int trackbarMax = FilterTrackBar.Maximum;           // Get the maximum trackbar value
            // Inverse of CalculateFilterPresets, which sets band to six times the preset: band 18
            // gives position 3, shown as "30%". Bands beyond the slider are clamped to its
            // maximum.
            int trackBarValue = Convert.ToInt32(BufferedRegisters.StaticLowPassFilterBand) / 6;    // calculate trackbar value
            if (trackBarValue > trackbarMax)
            {
                FilterTrackBar.Value = trackbarMax;
            }
            else
            {
                FilterTrackBar.Value = trackBarValue;
            }
            if (FilterTrackBar.Value == 0)
            {
                FilterValueLabel.Text = "No filtering";
            }
            else
            {
                FilterValueLabel.Text = FilterTrackBar.Value.ToString() + "0%";
            }
            FilterFactorTextBox.Text = QG40NInterfaceApplication.CalculateMafTime(BufferedRegisters.FilterFactor);
            if (!ThisSensor.HasXAx)
            {
                OutputXContainer.Hide();
            }
            if (!ThisSensor.HasYAx)
            {
                OutputYContainer.Hide();
            }
            if (!ThisSensor.HasZAx)
            {
                OutputZContainer.Hide();
            }

            BesselFilterContainer.Hide();

            if (ThisSensor.HasUserField)
            {
                UserInformationTextBox.Text = BufferedRegisters.UserInformation;
                UserInformationLast = BufferedRegisters.UserInformation;
                UserFieldGroupBox.Show();
            }
            else
            {
                UserFieldGroupBox.Hide();
            }
            FilterFactorTextBox.BackColor = Color.White;
            FilterCutOffFrequencyLabel.Text = QG40NInterfaceApplication.CalculateCutOffFrequency(FilterFactorTextBox.Text) + "Hz";
            RangetextBox.BackColor = Color.White;

            double calibratedRange = Convert.ToDouble(ThisSensor.CalibratedRange);
            // RangeMargin is in hundredths. The hint shows calibrated range plus margin, and once
            // that passes 179,9 only the full-circle option is offered beyond it.
            if (calibratedRange + (Constants.RangeMargin / 100.0) <= 179.9)
            {
                RangeInformationLabel.Text = "(Value up to " + (calibratedRange + (Constants.RangeMargin / 100.0)).ToString("0.0") + ")";
            }
            else
            {
                RangeInformationLabel.Text = "(Value up to 179,9, or 360°)";
            }
        }
        /// <summary>
        /// Rebuilds ConfigLine from index 1; index 0 is never used. The static filter registers are
        /// recomputed from the slider first, so they always follow its position.
        /// </summary>
        private void GenerateOutput()
        {
            int n = 0;
            CalculateFilterPresets(FilterTrackBar.Value);

            if (ThisSensor.IsInclino)
            {
                // Up to 18000 the three register pairs get -range and +range, e.g. 4500 gives
                // w1302=-4500 and w1303=4500. Above 18000 the lower register of each pair is 0.
                if (Convert.ToInt32(BufferedRegisters.InclinationRange) <= 18000)
                {
                    ConfigLine[++n] = "w1302=-" + BufferedRegisters.InclinationRange;
                    ConfigLine[++n] = "w1303=" + BufferedRegisters.InclinationRange;
                    ConfigLine[++n] = "w1307=-" + BufferedRegisters.InclinationRange;
                    ConfigLine[++n] = "w1308=" + BufferedRegisters.InclinationRange;
                    ConfigLine[++n] = "w1312=-" + BufferedRegisters.InclinationRange;
                    ConfigLine[++n] = "w1313=" + BufferedRegisters.InclinationRange;
                }
                else
                {
                    ConfigLine[++n] = "w1302=0";
                    ConfigLine[++n] = "w1303=" + BufferedRegisters.InclinationRange;
                    ConfigLine[++n] = "w1307=0";
                    ConfigLine[++n] = "w1308=" + BufferedRegisters.InclinationRange;
                    ConfigLine[++n] = "w1312=0";
                    ConfigLine[++n] = "w1313=" + BufferedRegisters.InclinationRange;
                }
            }
            else
            {
                ConfigLine[++n] = "w1013=" + BufferedRegisters.AccelerationRange;
            }

            if (ThisSensor.V13_OrLater)
            {
                ConfigLine[++n] = "w1016=" + BufferedRegisters.BesselFilterEnable;
            }
            if (ThisSensor.HasUserField)
            {
                ConfigLine[++n] = "w1001=" + BufferedRegisters.UserInformation;
            }
            // Each filter setting goes to three consecutive registers with the same value.
            ConfigLine[++n] = "w1075=" + BufferedRegisters.StaticLowPassFilterEnable;
            ConfigLine[++n] = "w1076=" + BufferedRegisters.StaticLowPassFilterEnable;
            ConfigLine[++n] = "w1077=" + BufferedRegisters.StaticLowPassFilterEnable;
            ConfigLine[++n] = "w1080=" + BufferedRegisters.StaticLowPassFilterBand;
            ConfigLine[++n] = "w1081=" + BufferedRegisters.StaticLowPassFilterBand;
            ConfigLine[++n] = "w1082=" + BufferedRegisters.StaticLowPassFilterBand;
            ConfigLine[++n] = "w1085=" + BufferedRegisters.StaticLowPassFilterFactor;
            ConfigLine[++n] = "w1086=" + BufferedRegisters.StaticLowPassFilterFactor;
            ConfigLine[++n] = "w1087=" + BufferedRegisters.StaticLowPassFilterFactor;
            ConfigLine[++n] = "w1105=" + BufferedRegisters.FilterFactor;
            ConfigLine[++n] = "w1106=" + BufferedRegisters.FilterFactor;
            ConfigLine[++n] = "w1107=" + BufferedRegisters.FilterFactor;
            ConfigLine[++n] = "w1304=" + BufferedRegisters.DacReverseOutputA;
            ConfigLine[++n] = "w1309=" + BufferedRegisters.DacReverseOutputB;
            ConfigLine[++n] = "w1314=" + BufferedRegisters.DacReverseOutputC;
            // Empty terminator that ends ConfigToSensor's loop.
            ConfigLine[++n] = "";
        }
        /// <summary>
        /// Sends the buffered lines one by one. A reply containing "error" stops at that line and
        /// returns false, with the earlier lines already applied to the sensor.
        /// </summary>
        private bool ConfigToSensor()
        {
            string Result = "";
            FeedBackLabel.Text = "Busy...";
            System.Threading.Thread.Sleep(500);             // Wait 500ms for all output to settle
            int i = 0;
            GenerateOutput();
            Flags.SummaryUpToDate = false;                  // Invalidate Summary buffer
            while (true)
            {
                i += 1;
                if (i >= 200)
                {
                    break;
                }
                // Stops at the empty terminator GenerateOutput writes last. A user-information
                // line with empty text is still "w1001=", so it is sent.
                if ((ConfigLine[i] == "") && (!ConfigLine[i].StartsWith("w1001=")))
                {
                    break;
                }
                Result = QG40NInterfaceApplication.SendMessageToInterface(ConfigLine[i]);
                if (Result.Contains("error"))
                {
                    MessageBox.Show("Could not configure sensor");
                    SaveToSensorButton.Enabled = true;
                    return false;
                }

                // "w1303=4500" splits into register "1303" and value "4500"; this relies on
                // four-digit register numbers and '=' at index 5. Each accepted value goes into
                // the register file, so after an error the file holds only the lines sent before
                // it.
                QG40NInterfaceApplication.ReplaceRegisterFromFile(ConfigLine[i].Substring(1, 4), ConfigLine[i].Remove(0, 6));
            }
            if (ThisSensor.IsDacType && !ThisSensor.IsInclino)
            {
                // Non-inclination DAC sensors get no 1302 to 1313 limits written above, so those
                // registers are read back from the sensor to keep the register file in step.
                QG40NInterfaceApplication.ReplaceRegisterFromFile("1303", QG40NInterfaceApplication.SendMessageToInterface("r1303").Remove(0, 7).Trim());
                QG40NInterfaceApplication.ReplaceRegisterFromFile("1308", QG40NInterfaceApplication.SendMessageToInterface("r1308").Remove(0, 7).Trim());
                QG40NInterfaceApplication.ReplaceRegisterFromFile("1313", QG40NInterfaceApplication.SendMessageToInterface("r1313").Remove(0, 7).Trim());
                QG40NInterfaceApplication.ReplaceRegisterFromFile("1302", QG40NInterfaceApplication.SendMessageToInterface("r1302").Remove(0, 7).Trim());
                QG40NInterfaceApplication.ReplaceRegisterFromFile("1307", QG40NInterfaceApplication.SendMessageToInterface("r1307").Remove(0, 7).Trim());
                QG40NInterfaceApplication.ReplaceRegisterFromFile("1312", QG40NInterfaceApplication.SendMessageToInterface("r1312").Remove(0, 7).Trim());
            }
            FeedBackLabel.Text = "Sensor configured last on: " + DateTime.Now.ToString();
            CenterFeedBackLabel();
            return true;
        }
        private void RestoreConfigurationButton_Click(object sender, EventArgs e)
        {
            FeedBackLabel.Text = "Restoring sensor configuration...";
            SaveToSensorButton.Enabled = false;
            UI_SummaryForm.LiveMonitorOnHold = true;

            //******************************************
            // Save new value in temp file, and read from 
            // from temp file and update UI
            //******************************************
            if (System.IO.File.ReadAllText(Constants.TempSensorDataFileName) != Constants.ConfigurationRestore)
            {
                // Unless the temp file already holds exactly ConfigurationRestore, the user must
                // confirm. The file is then overwritten with it, the buffers reloaded and the
                // result written to the sensor. When it already matches, only the form is
                // reloaded.
                DialogResult r = MessageBox.Show(UserMessages.msg_RestoreConfiguration, "Warning", MessageBoxButtons.OKCancel);
                if (r == DialogResult.OK)
                {
                    System.IO.File.WriteAllText(Constants.TempSensorDataFileName, Constants.ConfigurationRestore);
                    RestoreConfiguration();
                    // On a rejected line ConfigToSensor has already shown a message and re-enabled
                    // the save button.
                    if (!ConfigToSensor())
                    {
                        FeedBackLabel.Text = "";
                        UI_SummaryForm.LiveMonitorOnHold = false;
                        return;
                    }
                }
                else
                {
                    FeedBackLabel.Text = "";
                    UI_SummaryForm.LiveMonitorOnHold = false;
                    SaveToSensorButton.Enabled = true;
                    return;
                }
            }
            else
            {
                RestoreConfiguration();
            }

            FeedBackLabel.Text = "Restored successfully";
            UI_SummaryForm.LiveMonitorOnHold = false;
            SaveToSensorButton.Enabled = true;
            CenterFeedBackLabel();
        }
        private void RestoreConfiguration()
        {
            // Cleared so the values SetupForm reloads do not mark the text boxes as edited.
            FormIsLoaded = false;
            RegisterCurrentConfiguration();
            SetupForm();
            FormIsLoaded = true;
        }
        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.Hide();
        }
        private void SaveToBatchFile_Click(object sender, EventArgs e)
        {
            // The live monitor is held while the file is built and written, and released on every
            // path.
            UI_SummaryForm.LiveMonitorOnHold = true;
            if (AllConfigurationsAreConfirmed())
            {
                GenerateOutput();
                if (QG40NInterfaceApplication.SaveToBatchFile(ConfigLine))
                {
                    FeedBackLabel.Text = "Batch file last saved on: " + DateTime.Now.ToString();
                }
                else
                {
                    FeedBackLabel.Text = UserMessages.msg_BatchFailedSavedFailed;
                }
                CenterFeedBackLabel();
            }
            else
            {

                MessageBox.Show(UserMessages.msg_ConfigurationsNotConfirmed, "Saving aborted");
            }
            UI_SummaryForm.LiveMonitorOnHold = false;
        }
        private void SaveToSensorButton_Click(object sender, EventArgs e)
        {
            if (AllConfigurationsAreConfirmed())
            {
                // Stays disabled until the dialog and the write finish, so a second click cannot
                // start another write.
                SaveToSensorButton.Enabled = false;
                DialogResult r = MessageBox.Show(UserMessages.msg_AboutToConfigureSensor, "Warning", MessageBoxButtons.OKCancel);
                if (r == DialogResult.OK)
                {
                    UI_SummaryForm.LiveMonitorOnHold = true;
                    bool configured = ConfigToSensor();
                    // Reloading from the register file shows what ConfigToSensor stored, including
                    // a partial write after an error.
                    RegisterCurrentConfiguration();
                    SetupForm();
                    FeedBackLabel.Text = configured ? "Sensor configured last on: " + DateTime.Now.ToString() : "Could not configure sensor";
                    QG40NInterfaceApplication.EnableSensorDebugMode(true);
                    UI_SummaryForm.LiveMonitorOnHold = false;
                }
                else
                {
                    FeedBackLabel.Text = "Configuring canceled on: " + DateTime.Now.ToString();
                }
                CenterFeedBackLabel();
                SaveToSensorButton.Enabled = true;
            }
            else
            {
                MessageBox.Show(UserMessages.msg_ConfigurationsNotConfirmed, "Configuration aborted");
            }
        }

        private bool AllConfigurationsAreConfirmed()
        {
            // A text box keeps TextBoxValueChangedColor from its first edit until Enter or Escape
            // commits it. Until then its buffered register is stale, so saving is refused.
            if (RangetextBox.BackColor == Constants.TextBoxValueChangedColor)
            {
                return false;
            }
            if (FilterFactorTextBox.BackColor == Constants.TextBoxValueChangedColor)
            {
                return false;
            }
            if (ThisSensor.HasUserField)
            {
                if (UserInformationTextBox.BackColor == Constants.TextBoxValueChangedColor)
                {
                    return false;
                }
            }
            return true;
        }

        private void RangetextBox_TextChanged(object sender, EventArgs e)
        {
            // The flag keeps SetupForm's own text assignments from marking the box as edited.
            if (FormIsLoaded)
            {
                RangetextBox.BackColor = Constants.TextBoxValueChangedColor;
            }
        }

        private void RangetextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Escape restores the buffered value and then falls through to the same validation
                // and commit as Enter.
                if (ThisSensor.IsInclino)
                {
                    RangetextBox.Text = QG40NInterfaceApplication.DivideString(BufferedRegisters.InclinationRange, 100);
                }
                else
                {
                    RangetextBox.Text = QG40NInterfaceApplication.DivideString(BufferedRegisters.AccelerationRange, 100, "0.00");
                }
            }
            else if (e.KeyCode != Keys.Return)
            {
                return;
            }

            ////////////////////////////////////
            //  VALIDATES INPUT RANGE
            ////////////////////////////////////
            bool isNonnumeric = false;
            bool isOutsideRange = false;
            String rangeInput = RangetextBox.Text.Trim();
            rangeInput = rangeInput.Replace(".", ",");  // Let users edit value with punctum, but containt comma to avoid culture problems

            double rangeValueInput = 0;
            double max = 0;
            try
            {
                rangeValueInput = (double)Convert.ToDecimal(rangeInput);
                // Inclination input may go up to calibrated range plus margin; a limit of 180 or
                // more becomes 360, the full-circle setting. Acceleration is capped at 16, and
                // both reject values below 0,1.
                max = Convert.ToDouble(ThisSensor.CalibratedRange) + (Constants.RangeMargin / 100.0);
                if (max >= 180)
                {
                    max = 360;
                }
                if (ThisSensor.IsInclino)
                {
                    isOutsideRange = rangeValueInput > max;
                }
                else
                {
                    isOutsideRange = rangeValueInput > 16;
                }
                if (rangeValueInput < 0.1)
                {
                    isOutsideRange = true;
                }
            }
            catch (Exception)
            {
                isNonnumeric = true;
            }

            // Invalid input puts back the last confirmed text and clears the changed colour, so it
            // no longer blocks saving.
            if (rangeInput == "" || isOutsideRange || isNonnumeric)
            {
                if (isOutsideRange)
                {
                    if (ThisSensor.IsInclino)
                    {
                        MessageBox.Show(UserMessages.msg_InvalidRangeValueInput + " " + max.ToString("0.0"));
                    }
                    else
                    {
                        MessageBox.Show(UserMessages.msg_InvalidRangeValueInput + "16,00");
                    }
                }
                if (ThisSensor.IsInclino)
                {
                    RangetextBox.Text = RangeLast;
                }
                else
                {
                    RangetextBox.Text = RangeLast;
                }
                RangetextBox.BackColor = Color.White;
                return;
            }
            ////////////////////////////////////
            //  END VALIDATE INPUT RANGE
            ////////////////////////////////////

            if (ThisSensor.IsInclino)
            {
                if (Convert.ToDouble(rangeInput) > 179.9)
                {
                    RangetextBox.Text = "360,0";
                    // 360° is stored as 180, i.e. register 18000. SetupForm then shows it as 360,0
                    // because 18000 is above 17990, and GenerateOutput writes it as the symmetric
                    // pair -18000 and 18000.
                    rangeInput = "180";
                    PlusminusLabel.Hide();
                }
                else
                {
                    RangetextBox.Text = rangeValueInput.ToString("0.0");
                    PlusminusLabel.Show();
                }
            }
            else
            {
                RangetextBox.Text = rangeValueInput.ToString("0.00");
            }

            if (ThisSensor.IsInclino)
            {
                // Registers hold the range in hundredths, matching the division by 100 when
                // loading.
                BufferedRegisters.InclinationRange = QG40NInterfaceApplication.MultiplyString(rangeInput, 100);
            }
            else
            {
                BufferedRegisters.AccelerationRange = QG40NInterfaceApplication.MultiplyString(rangeInput, 100);
            }
            // Keeps the formatted text, which invalid input falls back to.
            RangeLast = RangetextBox.Text;
            RangetextBox.BackColor = Color.White;

        }
        /// <summary>
        /// Checking Normal unchecks Inverse in the same panel, so this handler also stores "0".
        /// </summary>
        private void InverseOutputAYesRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (InverseOutputAYesRadioButton.Checked)
            {
                BufferedRegisters.DacReverseOutputA = "1";
            }
            else
            {
                BufferedRegisters.DacReverseOutputA = "0";
            }
        }
        private void InverseOutputBYesRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (InverseOutputBYesRadioButton.Checked)
            {
                BufferedRegisters.DacReverseOutputB = "1";
            }
            else
            {
                BufferedRegisters.DacReverseOutputB = "0";
            }
        }
        private void InverseOutputCYesRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (InverseOutputCYesRadioButton.Checked)
            {
                BufferedRegisters.DacReverseOutputC = "1";
            }
            else
            {
                BufferedRegisters.DacReverseOutputC = "0";
            }
        }

        private void FeedBackLabel_TextChanged(object sender, EventArgs e)
        {
            CenterFeedBackLabel();
        }
        private void CenterFeedBackLabel()
        {
            // 287 is about half the 569-pixel client width, so a 100-pixel-wide label goes to x =
            // 237.
            FeedBackLabel.Location = new Point(287 - (FeedBackLabel.Size.Width / 2), FeedBackLabel.Location.Y);
        }

        private void EditWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Hide();
        }

        private void FilterFactorTextBox_TextChanged(object sender, EventArgs e)
        {
            if (FormIsLoaded)
            {
                FilterFactorTextBox.BackColor = Constants.TextBoxValueChangedColor;
            }
        }
        private void FilterFactorTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape restores the last confirmed time and then falls through to the same handling
            // as Enter.
            if (e.KeyCode == Keys.Escape)
            {
                FilterFactorTextBox.Text = FilterFactorLast;
                FilterFactorTextBox.BackColor = Color.White;
            }
            else if (e.KeyCode != Keys.Return)
            {
                return;
            }

            if (!QG40NInterfaceApplication.CheckIfStringIsNumber(FilterFactorTextBox.Text))
            {
                FilterFactorTextBox.Text = FilterFactorLast;
                FilterFactorTextBox.BackColor = Color.White;
            }
            // Enter converts the time into an averages count and back, so the box shows the time
            // that count actually gives. Text that is not a number is first replaced by the last
            // confirmed value.
            BufferedRegisters.FilterFactor = QG40NInterfaceApplication.CalculateMafAverages(FilterFactorTextBox.Text);
            FilterCutOffFrequencyLabel.Text = QG40NInterfaceApplication.CalculateCutOffFrequency(FilterFactorTextBox.Text) + "Hz";
            FilterFactorTextBox.Text = QG40NInterfaceApplication.CalculateMafTime(BufferedRegisters.FilterFactor);
            FilterFactorTextBox.BackColor = Color.White;
            FilterFactorLast = FilterFactorTextBox.Text;
        }
        private void CalculateFilterPresets(int PresetCase)
        {
            // Preset 3 gives enable 1, band 18 and factor 12. Preset 0 still writes enable 1, with
            // band and factor 0.
            RegisterFilterConfiguration(1, PresetCase * 6, PresetCase * 4);
        }
        public static void RegisterFilterConfiguration(int StatLpfEn, int StatLpfBand, int StatLpfFac)
        {
            BufferedRegisters.StaticLowPassFilterEnable = StatLpfEn.ToString();
            BufferedRegisters.StaticLowPassFilterBand = StatLpfBand.ToString();
            BufferedRegisters.StaticLowPassFilterFactor = StatLpfFac.ToString();
        }

        private void UserInformationTextBox_TextChanged(object sender, EventArgs e)
        {
            if (FormIsLoaded)
            {
                UserInformationTextBox.BackColor = Constants.TextBoxValueChangedColor;
            }
        }
        private void UserInformationTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape restores the last confirmed text and then commits it like Enter.
            if (e.KeyCode == Keys.Escape)
            {
                UserInformationTextBox.Text = UserInformationLast;
            }
            else if (e.KeyCode != Keys.Return)
            {
                return;
            }
            // At most 30 characters (MaxLength); an empty text is still written as "w1001=".
            BufferedRegisters.UserInformation = UserInformationTextBox.Text;
            UserInformationTextBox.BackColor = Color.White;
            UserInformationLast = UserInformationTextBox.Text;
        }

        private void FilterTrackBar_Scroll(object sender, EventArgs e)
        {
            if (FilterTrackBar.Value != 0)
            {
                FilterValueLabel.Text = FilterTrackBar.Value.ToString() + "0%";
            }
            else
            {
                FilterValueLabel.Text = "No filtering";
            }
            // The slider updates the buffers at once and needs no Enter to confirm.
            CalculateFilterPresets(FilterTrackBar.Value);
        }

        private void UI_DacEditWindow_Load(object sender, EventArgs e)
        {

        }

        public static string UserInput = "";
        static string FilterFactorLast = "";
        static string RangeLast = "";
        static string UserInformationLast = "";
        /// <summary>
        /// Shared by all instances; ConfigToSensor reads at most indices 1 to 199.
        /// </summary>
        static string[] ConfigLine = new string[200];

        /// <summary>
        /// Register values as strings: ranges in hundredths, output inversion as "1" or "0". Edits
        /// land here first and reach the sensor or batch file only through ConfigLine.
        /// </summary>
        public static class BufferedRegisters
        {
            public static string UserInformation = "";
            public static string BesselFilterEnable = "";
            public static string StaticLowPassFilterEnable = "";
            public static string StaticLowPassFilterBand = "";
            public static string StaticLowPassFilterFactor = "";
            public static string FilterFactor = "";
            public static string AccelerationRange = "";
            public static string InclinationRange = "";
            public static string DacReverseOutputA = "";
            public static string DacReverseOutputB = "";
            public static string DacReverseOutputC = "";
        }
    }
}
