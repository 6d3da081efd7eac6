namespace SelveDex
{
    partial class RSSInfo
    {
        [System.Runtime.InteropServices.DllImport("user32", EntryPoint = "SetForegroundWindow", SetLastError = true)]
        public static extern int SetForegroundWindow(System.IntPtr hwnd);

        [System.Runtime.InteropServices.DllImport("kernel32.dll",
        EntryPoint = "SetProcessWorkingSetSize", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        static extern int SetProcessWorkingSetSize(System.IntPtr process,
        int minimumWorkingSetSize, int maximumWorkingSetSize);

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
                // под Mono значок убирается из трея только так, иначе программа не завершается
                this.ИконкаВТрее.Visible = false;
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RSSInfo));
            this.ИконкаВТрее = new System.Windows.Forms.NotifyIcon(this.components);
            this.МенюRSS = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.оПрограммеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.обновитьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.автозагрузкаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.спискоПубликацийToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.выходToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.Панель = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.КнопкаВперед = new System.Windows.Forms.Button();
            this.КнопкаНазад = new System.Windows.Forms.Button();
            this.КнопкаЗакрыть = new System.Windows.Forms.PictureBox();
            this.Заголовок = new System.Windows.Forms.Label();
            this.ТаймерОбновления = new System.Windows.Forms.Timer(this.components);
            this.МенюRSS.SuspendLayout();
            this.Панель.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.КнопкаЗакрыть)).BeginInit();
            this.SuspendLayout();
            // 
            // ИконкаВТрее
            // 
            this.ИконкаВТрее.Icon = ((System.Drawing.Icon)(resources.GetObject("ИконкаВТрее.Icon")));
            this.ИконкаВТрее.Text = "notifyIcon1";
            this.ИконкаВТрее.Visible = true;
            this.ИконкаВТрее.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ИконкаВТрее_MouseClick);
            // 
            // МенюRSS
            // 
            this.МенюRSS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.оПрограммеToolStripMenuItem,
            this.обновитьToolStripMenuItem,
            this.автозагрузкаToolStripMenuItem,
            this.спискоПубликацийToolStripMenuItem,
            this.выходToolStripMenuItem});
            this.МенюRSS.Name = "МенюRSS";
            this.МенюRSS.ShowCheckMargin = true;
            this.МенюRSS.ShowImageMargin = false;
            this.МенюRSS.ShowItemToolTips = false;
            this.МенюRSS.Size = new System.Drawing.Size(195, 114);
            // 
            // оПрограммеToolStripMenuItem
            // 
            this.оПрограммеToolStripMenuItem.Name = "оПрограммеToolStripMenuItem";
            this.оПрограммеToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.оПрограммеToolStripMenuItem.Text = "   О программе";
            this.оПрограммеToolStripMenuItem.Paint += new System.Windows.Forms.PaintEventHandler(this.ПрорисовкаПунктаМеню);
            this.оПрограммеToolStripMenuItem.Click += new System.EventHandler(this.оПрограммеToolStripMenuItem_Click);
            // 
            // обновитьToolStripMenuItem
            // 
            this.обновитьToolStripMenuItem.Name = "обновитьToolStripMenuItem";
            this.обновитьToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.обновитьToolStripMenuItem.Text = "   Обновить";
            this.обновитьToolStripMenuItem.Paint += new System.Windows.Forms.PaintEventHandler(this.ПрорисовкаПунктаМеню);
            this.обновитьToolStripMenuItem.Click += new System.EventHandler(this.обновитьToolStripMenuItem_Click);
            // 
            // автозагрузкаToolStripMenuItem
            // 
            this.автозагрузкаToolStripMenuItem.Name = "автозагрузкаToolStripMenuItem";
            this.автозагрузкаToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.автозагрузкаToolStripMenuItem.Text = "   Автозагрузка";
            this.автозагрузкаToolStripMenuItem.Paint += new System.Windows.Forms.PaintEventHandler(this.ПрорисовкаПунктаМеню);
            this.автозагрузкаToolStripMenuItem.Click += new System.EventHandler(this.автозагрузкаToolStripMenuItem_Click);
            // 
            // спискоПубликацийToolStripMenuItem
            // 
            this.спискоПубликацийToolStripMenuItem.Name = "спискоПубликацийToolStripMenuItem";
            this.спискоПубликацийToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.спискоПубликацийToolStripMenuItem.Text = "   Списко публикаций";
            this.спискоПубликацийToolStripMenuItem.Paint += new System.Windows.Forms.PaintEventHandler(this.ПрорисовкаПунктаМеню);
            this.спискоПубликацийToolStripMenuItem.Click += new System.EventHandler(this.спискоПубликацийToolStripMenuItem_Click);
            // 
            // выходToolStripMenuItem
            // 
            this.выходToolStripMenuItem.Name = "выходToolStripMenuItem";
            this.выходToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.выходToolStripMenuItem.Text = "   Выход";
            this.выходToolStripMenuItem.Paint += new System.Windows.Forms.PaintEventHandler(this.ПрорисовкаПунктаМеню);
            this.выходToolStripMenuItem.Click += new System.EventHandler(this.выходToolStripMenuItem_Click);
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(542, 326);
            this.webBrowser1.TabIndex = 1;
            this.webBrowser1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser1_Navigating);
            // 
            // Панель
            // 
            this.Панель.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Панель.Controls.Add(this.panel1);
            this.Панель.Controls.Add(this.КнопкаЗакрыть);
            this.Панель.Controls.Add(this.Заголовок);
            this.Панель.Controls.Add(this.webBrowser1);
            this.Панель.Location = new System.Drawing.Point(1, 1);
            this.Панель.Name = "Панель";
            this.Панель.Size = new System.Drawing.Size(544, 328);
            this.Панель.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.Controls.Add(this.КнопкаВперед);
            this.panel1.Controls.Add(this.КнопкаНазад);
            this.panel1.Location = new System.Drawing.Point(-5, 295);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(73, 33);
            this.panel1.TabIndex = 6;
            // 
            // КнопкаВперед
            // 
            this.КнопкаВперед.Image = ((System.Drawing.Image)(resources.GetObject("КнопкаВперед.Image")));
            this.КнопкаВперед.Location = new System.Drawing.Point(36, 3);
            this.КнопкаВперед.Name = "КнопкаВперед";
            this.КнопкаВперед.Size = new System.Drawing.Size(34, 30);
            this.КнопкаВперед.TabIndex = 5;
            this.КнопкаВперед.UseVisualStyleBackColor = true;
            this.КнопкаВперед.Click += new System.EventHandler(this.КнопкаВперед_Click);
            // 
            // КнопкаНазад
            // 
            this.КнопкаНазад.Image = ((System.Drawing.Image)(resources.GetObject("КнопкаНазад.Image")));
            this.КнопкаНазад.Location = new System.Drawing.Point(3, 3);
            this.КнопкаНазад.Name = "КнопкаНазад";
            this.КнопкаНазад.Size = new System.Drawing.Size(34, 30);
            this.КнопкаНазад.TabIndex = 4;
            this.КнопкаНазад.UseVisualStyleBackColor = true;
            this.КнопкаНазад.Click += new System.EventHandler(this.КнопкаНазад_Click);
            // 
            // КнопкаЗакрыть
            // 
            this.КнопкаЗакрыть.BackColor = System.Drawing.SystemColors.Control;
            this.КнопкаЗакрыть.Image = ((System.Drawing.Image)(resources.GetObject("КнопкаЗакрыть.Image")));
            this.КнопкаЗакрыть.Location = new System.Drawing.Point(521, 1);
            this.КнопкаЗакрыть.Name = "КнопкаЗакрыть";
            this.КнопкаЗакрыть.Size = new System.Drawing.Size(16, 16);
            this.КнопкаЗакрыть.TabIndex = 2;
            this.КнопкаЗакрыть.TabStop = false;
            this.КнопкаЗакрыть.Click += new System.EventHandler(this.КнопкаЗакрыть_Click);
            // 
            // Заголовок
            // 
            this.Заголовок.AutoSize = true;
            this.Заголовок.BackColor = System.Drawing.Color.Transparent;
            this.Заголовок.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.Заголовок.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Заголовок.ForeColor = System.Drawing.Color.DarkRed;
            this.Заголовок.Location = new System.Drawing.Point(2, 1);
            this.Заголовок.Name = "Заголовок";
            this.Заголовок.Size = new System.Drawing.Size(375, 13);
            this.Заголовок.TabIndex = 3;
            this.Заголовок.Text = "Eltera News .NET - быстрый просмотр публикаций (1 из 10)";
            // 
            // ТаймерОбновления
            // 
            this.ТаймерОбновления.Interval = 900000;
            this.ТаймерОбновления.Tick += new System.EventHandler(this.ТаймерОбновления_Tick);
            // 
            // RSSInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(545, 330);
            this.Controls.Add(this.Панель);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RSSInfo";
            this.ShowInTaskbar = false;
            this.Text = "Form1";
            this.Shown += new System.EventHandler(this.RSSInfo_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RSSInfo_FormClosing);
            this.МенюRSS.ResumeLayout(false);
            this.Панель.ResumeLayout(false);
            this.Панель.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.КнопкаЗакрыть)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.NotifyIcon ИконкаВТрее;
        private System.Windows.Forms.ContextMenuStrip МенюRSS;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.ToolStripMenuItem выходToolStripMenuItem;
        private System.Windows.Forms.Panel Панель;
        private System.Windows.Forms.ToolStripMenuItem спискоПубликацийToolStripMenuItem;
        private System.Windows.Forms.PictureBox КнопкаЗакрыть;
        private System.Windows.Forms.Label Заголовок;
        private System.Windows.Forms.ToolStripMenuItem автозагрузкаToolStripMenuItem;
        private System.Windows.Forms.Timer ТаймерОбновления;
        private System.Windows.Forms.ToolStripMenuItem обновитьToolStripMenuItem;
        private System.Windows.Forms.Button КнопкаВперед;
        private System.Windows.Forms.Button КнопкаНазад;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStripMenuItem оПрограммеToolStripMenuItem;

        public static void ОчисткаМусора()
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

            try
            {
                SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, -1, -1);
            }
            catch
            {
            }
        }
    }
}
