/*
 * Runs a tray viewer for an RSS feed. A background thread downloads the feed into an XmlDocument,
 * and the borderless form shows one item at a time as a generated HTML page in an embedded
 * browser. The volatile flag ИдетЗаполнение is raised before each download thread starts and
 * cleared when the download ends, and every display or list action checks it first. The timer and
 * the refresh item start new downloads. The tray icon, the forward and back buttons and the menu
 * drive Отобразить, which walks item nodes with a cursor and a count capped at ten. A user close
 * only hides the window; the exit item hides first so its close goes through.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Microsoft.Win32;

namespace SelveDex
{
    public partial class RSSInfo : Form
    {
        /// <summary>
        /// Holds the last downloaded feed. ЧтениеRSS replaces it on each read and sets it to null
        /// after a failed read, which the display and list code treat as nothing to show.
        /// </summary>
        private XmlDocument ДокументXML = new XmlDocument();
        /// <summary>
        /// Cursor over the item nodes of ДокументXML. When it is null, the next Отобразить call
        /// starts again from the first item going forward, or from the tenth or last item going
        /// back.
        /// </summary>
        private XmlNode ТекУзел;
        
        // количество новостей которые прокрутили вперед или назад
        private int Счетчик = 0;
        
        // идет ли заполнение document
        private volatile bool ИдетЗаполнение = false;

        // url файла rss
        private String RSSURL = "http://www.eltera.ru/public/rss";
        
        /// <summary>
        /// Folder of the executable; the generated RSS.html page is written here before each
        /// display.
        /// </summary>
        private String КаталогПрограммы;

        public RSSInfo()
        {
            InitializeComponent();

            // The check mark mirrors whether the autostart registry value exists, read once at
            // startup.
            if (ЗапускатьПриложениеССистемой())
                this.автозагрузкаToolStripMenuItem.CheckState = CheckState.Checked;
            else
                this.автозагрузкаToolStripMenuItem.CheckState = CheckState.Unchecked;

            this.ИконкаВТрее.Visible = true;
            // The handle must exist before the reading thread starts, because ЧтениеRSS calls
            // Invoke at once and Invoke needs a window handle even while the form has not been
            // shown.
            CreateHandle();
            ЗапуститьЧтениеRSS();

            КаталогПрограммы = Path.GetDirectoryName(Application.ExecutablePath);

            ОчисткаМусора();
            
            // Starts periodic refreshes. The designer sets the interval to 900000 ms, fifteen
            // minutes, and a tick is skipped while a read is still running.
            ТаймерОбновления.Enabled = true;
        }

        // процедура для получения данных
        private void ЧтениеRSS()
        {
            // значок в трее меняет только поток окна: Mono рисует его там же
            this.Invoke((MethodInvoker)delegate
            {
                // The busy icon and tooltip stay until the idle icon is restored after the read,
                // whatever its outcome.
                this.ИконкаВТрее.Icon = global::SelveDex.Properties.Resources.Ico16Read;
                this.ИконкаВТрее.Text = "Получение списка публикаций...";
            });
            
            try
            {
                // The new document is assigned before Load, so the field is incomplete until the
                // flag is cleared; the display and list code check that flag before using it.
                ДокументXML = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities that the feed
                // refers to.
                ДокументXML.XmlResolver = null;
                // Load downloads and parses synchronously on this background thread; any network
                // or XML error goes to the catch below.
                ДокументXML.Load(RSSURL);
                // Cleared from the worker thread; because the field is volatile, the UI thread
                // sees the change.
                ИдетЗаполнение = false;
                this.Invoke((MethodInvoker)delegate { this.ИконкаВТрее.Text = "Eltera News .NET"; });
            }
            catch
            {
                // программа уже закрыта, пока шло чтение
                if (this.IsDisposed)
                    return;
                // The warning balloon, the flag reset and the null document are set in one
                // UI-thread call. This way a click handler never sees the flag cleared while the
                // failed document is still in place.
                this.Invoke((MethodInvoker)delegate
                {
                    this.ИконкаВТрее.BalloonTipText = "Не удалось получить список публикаций";
                    this.ИконкаВТрее.BalloonTipTitle = "Предупреждение";
                    this.ИконкаВТрее.BalloonTipIcon = ToolTipIcon.Info;
                    this.ИконкаВТрее.ShowBalloonTip(2000);
                    ИдетЗаполнение = false;
                    this.ИконкаВТрее.Text = "Ошибка получения списка публикаций!";
                    ДокументXML = null;
                });
            }
            // Runs after both outcomes to put back the idle icon.
            this.Invoke((MethodInvoker)delegate { this.ИконкаВТрее.Icon = global::SelveDex.Properties.Resources.Ico16Stat; });
        }

        // процедура отображения
        private void Отобразить(bool ПрокручиватьВперед)
        {
            // While a read is in progress, only a balloon is shown and the window is neither moved
            // nor redrawn.
            if (!ИдетЗаполнение)
            {
                if (ДокументXML != null)
                {
                    // Puts the window in the bottom-right corner: the left edge is the primary
                    // screen width minus the form width, and the top is the working-area height
                    // minus the form height.
                    this.Left = Screen.PrimaryScreen.Bounds.Width - this.Width;
                    this.Top = Screen.PrimaryScreen.WorkingArea.Height - this.Height;
        
                    if (!this.Visible)
                        this.Show();

                    SetForegroundWindow(this.Handle);

                    // определяем следующий из XML файла
                    if (ПрокручиватьВперед)
                    {
                        // With no cursor, the scan takes the first item of a channel. The break
                        // leaves only the inner loop, so when the root has several children, the
                        // last one that contains an item decides.
                        if (ТекУзел == null)
                        {
                            XmlNode rss = ДокументXML.DocumentElement;
                            foreach (XmlNode channel in rss.ChildNodes)
                            {
                                foreach (XmlNode node in channel.ChildNodes)
                                {
                                    if (node.Name == "item")
                                    {
                                        ТекУзел = node;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Moves to whatever node follows the current item; the node's name is
                            // not checked on this path.
                            if (ТекУзел.NextSibling != null)
                            {
                                //ограничение на просмотр 10 публикаций
                                if (Счетчик > 9)
                                {
                                    // After ten items Счетчик is 10, so the next step wraps: the
                                    // counter and cursor are reset, and the recursive call picks
                                    // the first item with Счетчик 1.
                                    Счетчик = 0;
                                    ТекУзел = null;
                                    Отобразить(true);
                                    return;
                                }
                                ТекУзел = ТекУзел.NextSibling;
                            }
                            else
                            {
                                // Reaching the last sibling also wraps to the first item, with the
                                // counter restarting at 1.
                                Счетчик = 0;
                                ТекУзел = null;
                                Отобразить(true);
                                return;
                            }
                        }

                        // Счетчик is the 1-based position shown in the caption; for example, three
                        // forward clicks from a fresh start give 3.
                        Счетчик = Счетчик + 1;
                    }
                    // определяем следующий из истории
                    else
                    {
                        if (ТекУзел == null)
                        {
                            // The default of 10 applies only if no item is found; the scan below
                            // overwrites Счетчик for every item it meets.
                            if (Счетчик == 0)
                                Счетчик = 10;

                            XmlNode rss = ДокументXML.DocumentElement;
                            foreach (XmlNode channel in rss.ChildNodes)
                            {
                                // СчетчикУзлов counts items seen. Each item becomes the cursor
                                // with Счетчик set to its 1-based position, and the scan stops at
                                // the tenth. A four-item feed ends on item 4 with Счетчик 4; a
                                // fifteen-item feed ends on item 10 with Счетчик 10.
                                int СчетчикУзлов = 0;
                                foreach (XmlNode node in channel.ChildNodes)
                                {
                                    if (node.Name == "item")
                                    {
                                        // десятая публикация или последняя в короткой ленте
                                        ТекУзел = node;
                                        Счетчик = СчетчикУзлов + 1;
                                        if (СчетчикУзлов == 9)
                                        {
                                            break;
                                        }
                                        else
                                            СчетчикУзлов = СчетчикУзлов + 1;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Stepping back decrements first. At item 1 the counter drops to 0,
                            // the cursor is cleared, and the recursive back call lands on the
                            // tenth or last item.
                            Счетчик = Счетчик - 1;
                            // проверяем следующий элемент по типу
                            if (ТекУзел.PreviousSibling != null && ТекУзел.PreviousSibling.Name == "item")
                            {
                                if (Счетчик <= 0)
                                {
                                    ТекУзел = null;
                                    Отобразить(false);
                                    return;
                                }
                                ТекУзел = ТекУзел.PreviousSibling;
                            }
                            else
                            {
                                // With no item before the cursor, the cursor is cleared and the
                                // back scan picks the tenth or last item again.
                                ТекУзел = null;
                                Отобразить(false);
                            }
                        }
                    }

                    // вывод данных текущей публикации
                    String Заголовок = "";
                    String ПубликацияСсылка = "";
                    String Содержимое = "";
                    String Дата = "";

                    // A cleared cursor, or an item with no children, leaves the caption and the
                    // page unchanged.
                    if (ТекУзел != null && ТекУзел.HasChildNodes)
                    {
                        // Takes the title, link, description and pubDate children, with the last
                        // of each name winning; any that are absent stay empty strings.
                        foreach (XmlNode node in ТекУзел.ChildNodes)
                        {
                            if (node.Name == "title")
                                Заголовок = node.InnerText;
                            else
                                if (node.Name == "link")
                                    ПубликацияСсылка = node.InnerText;
                                else
                                    if (node.Name == "description")
                                        Содержимое = node.InnerText;
                                    else
                                        if (node.Name == "pubDate")
                                            Дата = node.InnerText;
                        }

                        // The suffix is at least 10 characters, so a caption over 76 characters
                        // always has a title long enough for Substring(0, 64).
                        String ТекстЗаголовка = Заголовок + " (" + Convert.ToString(Счетчик) + " из 10)";
                        
                        // Example: a 70-character title with Счетчик 3 makes 80 characters, so the
                        // caption becomes the first 64 title characters followed by "... (3 из
                        // 10)".
                        if (ТекстЗаголовка.Length > 76)
                        {
                            ТекстЗаголовка = Заголовок.Substring(0, 64) + "... (" + Convert.ToString(Счетчик) + " из 10)";
                        }
                        this.Заголовок.Text = ТекстЗаголовка;
                        
                        // запись html файла и отображение
                        try
                        {
                            // The page is rewritten on every display and then loaded from disk by
                            // the embedded browser; any failure while writing it shows a message
                            // box.
                            System.IO.StreamWriter file = new System.IO.StreamWriter(КаталогПрограммы + "\\RSS.html");
                            // метка зоны Интернета: публикация с сайта открывается без прав локальных файлов
                            file.WriteLine("<!-- saved from url=(0014)about:internet -->");
                            file.WriteLine("<html>");
                            file.WriteLine("<head>");
                            file.WriteLine("<meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">");
                            file.WriteLine("<title>");
                            file.WriteLine("</title>");
                            file.WriteLine("<style type='text/css'>");
                            file.WriteLine("A{color:#483D8B; text-decoration:none; font:Verdana;}");
                            file.WriteLine("pre{font-family:courier;color:#000000;");
                            file.WriteLine("background-color:#dfe2e5;padding-top:2pt;padding-left:2pt;");
                            file.WriteLine("padding-bottom:1pt;border-top:1pt solid #87A5C3;");
                            file.WriteLine("border-bottom:1pt solid #87A5C3;border-left:1pt solid #87A5C3;");
                            file.WriteLine("border-right : 1pt solid #87A5C3;	text-align : left;}");
                            file.WriteLine("</style>");
                            file.WriteLine("</head>");
                            file.WriteLine("<body>");
                            file.WriteLine("<font size=\"1\" face=\"Verdana\">");
                            file.WriteLine("<td>");
                            // Link, title and date are HTML-encoded; the description is written as
                            // it stands, so its markup renders.
                            file.WriteLine("<br>  <a href=\"" + System.Net.WebUtility.HtmlEncode(ПубликацияСсылка) + "\"><b>" + System.Net.WebUtility.HtmlEncode(Заголовок) + "</b></a>");
                            file.WriteLine(" (" + System.Net.WebUtility.HtmlEncode(Дата) + ")<br><br>");
                            file.WriteLine("<table width=\"98%\" align=\"left\" border=0>");
                            file.WriteLine("<tr><td>");
                            file.WriteLine(Содержимое);
                            file.WriteLine("</td></tr></table>");
                            file.WriteLine("</font>");
                            file.WriteLine("</body>");
                            file.WriteLine("</html>");
                            file.Close();
                            // This navigation is to a local path, not http or https, so
                            // webBrowser1_Navigating lets it proceed.
                            webBrowser1.Navigate(КаталогПрограммы + "\\RSS.html");
                        }
                        catch
                        {
                            ПоказатьИнфомационноеСообщение("Не удалось отобразить публикацию. Возможно недостаточно прав!");
                        }
                    }
                }
                else
                {
                    // With no document, only the tray tooltip reports the failure and the window
                    // stays as it was.
                    this.ИконкаВТрее.Text = "Ошибка получения списка публикаций!";
                }
            }
            else
            {
                this.ИконкаВТрее.BalloonTipText = "Подождите, идет получение списка публикаций...";
                this.ИконкаВТрее.BalloonTipTitle = "Предупреждение";
                this.ИконкаВТрее.BalloonTipIcon = ToolTipIcon.Info;
                this.ИконкаВТрее.ShowBalloonTip(2000);
            }
            // Runs after every display attempt, including the busy and no-document cases.
            ОчисткаМусора();
        }

        // обработка кликов по пиктограмме в трее
        private void ИконкаВТрее_MouseClick(object sender, MouseEventArgs e)
        {
            // A left click shows the next item through the same path as the forward button; a
            // right click opens the menu at the cursor.
            if (e.Button == MouseButtons.Left)
            {
                Отобразить(true);
            }
            else if (e.Button == MouseButtons.Right)
            {
                    МенюRSS.Show(Control.MousePosition);
                    SetForegroundWindow(this.Handle);
            }
        }

        // запрещает переход по гиперссылкам
        // и открывает посещаемую страницу в браузере по умолчанию
        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            Uri url = e.Url;
            // Only absolute http and https addresses are opened in the default browser, after
            // which the window hides; the local RSS.html load and other schemes continue inside
            // the control.
            if (url != null && url.IsAbsoluteUri && (url.Scheme == Uri.UriSchemeHttp || url.Scheme == Uri.UriSchemeHttps))
            {
                e.Cancel = true;
                System.Diagnostics.Process.Start(url.AbsoluteUri);
                this.Hide();
            }
        }

        private void выходToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Hiding first makes Visible false, so RSSInfo_FormClosing does not cancel this close.
            this.Hide();
            this.Close();
        }

        // перехватчик закрытия окна пользователем
        private void RSSInfo_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close of the visible window becomes a hide; other close reasons, or a close
            // while hidden, go through.
            if (this.Visible && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        // косметика для вывода первоначально пустого окна
        private void RSSInfo_Shown(object sender, EventArgs e)
        {
            // Application.Run shows the form once at startup; hiding it here leaves only the tray
            // icon until the first display.
            this.Hide();
        }

        /// <summary>
        /// Builds a numbered list of titles from every item node and shows it in a balloon for 3000
        /// ms. With a null document nothing happens, and a read in progress gets a wait balloon
        /// instead.
        /// </summary>
        private void спискоПубликацийToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!ИдетЗаполнение)
            {
                if (ДокументXML != null)
                {
                    if (this.Visible) this.Hide();
                    // Определяем список публикаций
                    String ТекстСообщения = "";
                    String ТекстПубликации = "";
                    int СчетчикПубликаций = 1;
                    XmlNode rss = ДокументXML.DocumentElement;
                    foreach (XmlNode channel in rss.ChildNodes)
                    {
                        foreach (XmlNode node in channel.ChildNodes)
                        {
                            if (node.Name == "item")
                            {
                                // Items whose title is missing or empty are skipped and use no
                                // number: titles A, none, B give "1. A", then "\n\r2. B".
                                ТекстПубликации = "";
                                if (node.HasChildNodes)
                                {
                                    foreach (XmlNode node2 in node.ChildNodes)
                                    {
                                        if (node2.Name == "title")
                                            ТекстПубликации = node2.InnerText;
                                    }
                                    if (!String.IsNullOrEmpty(ТекстПубликации))
                                    {
                                        if(СчетчикПубликаций == 1)
                                            ТекстСообщения = "1. "+ ТекстПубликации;
                                        else
                                            ТекстСообщения = ТекстСообщения + "\n\r"+Convert.ToString(СчетчикПубликаций) + ". " + ТекстПубликации;
                                        
                                        СчетчикПубликаций = СчетчикПубликаций + 1;
                                    }
                                }
                            }
                        }
                    }
                    // No balloon is shown when the feed has no titled items.
                    if (!String.IsNullOrEmpty(ТекстСообщения))
                    {
                        this.ИконкаВТрее.BalloonTipText = ТекстСообщения;
                        this.ИконкаВТрее.BalloonTipTitle = "Список публикаций";
                        this.ИконкаВТрее.BalloonTipIcon = ToolTipIcon.Info;
                        this.ИконкаВТрее.ShowBalloonTip(3000);
                    }

                }
            }
            else
            {
                this.ИконкаВТрее.BalloonTipText = "Подождите, идет получение списка публикаций...";
                this.ИконкаВТрее.BalloonTipTitle = "Предупреждение";
                this.ИконкаВТрее.BalloonTipIcon = ToolTipIcon.Info;
                this.ИконкаВТрее.ShowBalloonTip(2000);
            }
            ОчисткаМусора();
        }

        private void КнопкаЗакрыть_Click(object sender, EventArgs e)
        {
            this.Hide();
        }
        
        // процедура по отображению информационных сообщений
        void ПоказатьИнфомационноеСообщение(String ТекстСообщения)
        {
            // The form owns the box, so it stays above the form while open.
            MessageBox.Show(this, ТекстСообщения, "Eltera News .NET", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        
        // запускать при старте операционной системы
        private bool ЗапускатьПриложениеССистемой()
        {
            try
            {
                // OpenSubKey returns null when the Run key is missing. The GetValue call then
                // throws into the catch, which reports the failure and returns false.
                RegistryKey rkApp = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
                // Only the value's presence is checked, not whether its path matches this
                // executable.
                if (rkApp.GetValue("SelveDex") == null)
                    return false;
                else
                    return true;
            }
            catch
            {
                ПоказатьИнфомационноеСообщение("Не удалось получить значение автозапуска. Возможно недостаточно прав!");
                return false;
            }
        }
        
        private void УправлениеАвтозапуском(bool Зарегистрировать)
        {
            try
            {
                // Opened for writing. On removal, DeleteValue with false does not throw when the
                // value is already absent.
                RegistryKey r_key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
                if (Зарегистрировать)
                {
                    // Stores the executable's current full path as the value run at logon.
                    r_key.SetValue("SelveDex", Application.ExecutablePath);
                }
                else
                    r_key.DeleteValue("SelveDex", false);
            }
            catch
            {
                ПоказатьИнфомационноеСообщение("Не удалось сохранить настройку автозапуска. Возможно недостаточно прав!");
            }
        }

        private void автозагрузкаToolStripMenuItem_Click(object sender, EventArgs e)
        {
             // The check mark is flipped first and the registry is then updated to match; a failed
             // write only shows a message.
             ToolStripMenuItem НажатыйПункт = (ToolStripMenuItem)sender;
            if (НажатыйПункт.CheckState == CheckState.Checked)
            {
                НажатыйПункт.CheckState = CheckState.Unchecked;
                УправлениеАвтозапуском(false);
            }
            else
            {
                НажатыйПункт.CheckState = CheckState.Checked;
                УправлениеАвтозапуском(true);
            }
        }
        
        private void ЗапуститьЧтениеRSS()
        {
            // The flag is raised on the UI thread before the thread starts, so a tick or click
            // that arrives before the worker runs already sees a read in progress.
            ИдетЗаполнение = true;
            System.Threading.Thread ВыполняемыйПоток = new System.Threading.Thread(ЧтениеRSS);
            // As a background thread, it does not keep the process alive once the form has closed.
            ВыполняемыйПоток.IsBackground = true;
            ВыполняемыйПоток.Start();
        }

        private void ТаймерОбновления_Tick(object sender, EventArgs e)
        {
            // A tick during a running read is dropped; the next tick, one interval later, tries
            // again.
            if(!ИдетЗаполнение)
            {
                ЗапуститьЧтениеRSS();
            }
        }

        private void обновитьToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!ИдетЗаполнение)
            {
                // The window is hidden before the new read replaces the document it is showing.
                this.Hide();
                ЗапуститьЧтениеRSS();
            }
            else
            {
                this.ИконкаВТрее.BalloonTipText = "Подождите, уже выполняется получение списка публикаций...";
                this.ИконкаВТрее.BalloonTipTitle = "Предупреждение";
                this.ИконкаВТрее.BalloonTipIcon = ToolTipIcon.Info;
                this.ИконкаВТрее.ShowBalloonTip(2000);
            }
        }

        private void КнопкаВперед_Click(object sender, EventArgs e)
        {
            // Same forward step as a left click on the tray icon, with the same wrap after ten
            // items.
            Отобразить(true);
        }

        private void КнопкаНазад_Click(object sender, EventArgs e)
        {
            // Steps back; from the first item this wraps to the tenth or last item.
            Отобразить(false);
        }

        private void оПрограммеToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A new About window is created on each click.
            About ОФорме = new About();
            ОФорме.Show();
        }

        /// <summary>
        /// Draws each menu item's bitmap by its index in МенюRSS: indexes 0 to 3 get their own
        /// images, and any other index, here the exit item at 4, gets the exit image. Reordering
        /// items in the designer changes which image each one gets.
        /// </summary>
        private void ПрорисовкаПунктаМеню(object sender, PaintEventArgs e)
        {
            int НомерПункта;
            Bitmap Рисунок;

            НомерПункта = this.МенюRSS.Items.IndexOf((ToolStripItem)sender);
            
            Рисунок = global::SelveDex.Properties.Resources.Выход;

            if (НомерПункта == 0)
                Рисунок = global::SelveDex.Properties.Resources.ОПрограмме;
            else if (НомерПункта == 1)
                Рисунок = global::SelveDex.Properties.Resources.Обновить;
            else if (НомерПункта == 2)
                Рисунок = global::SelveDex.Properties.Resources.Автозагрузка;
            else if (НомерПункта == 3)
                Рисунок = global::SelveDex.Properties.Resources.СписокПубликаций;
            
            // The image is drawn at x 26, y 1 of the item, on top of the item's normal rendering.
            e.Graphics.DrawImage(Рисунок, 26, 1);
        }
    }
}
