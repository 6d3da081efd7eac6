using System;
using System.Windows.Forms;

namespace SelveDex
{
    public partial class About : Form
    {
        public About()
        {
            InitializeComponent();

            // название и версия программы из её сборки
            this.Описание.Text = Application.ProductName + " " + Application.ProductVersion;
        }
    }
}
