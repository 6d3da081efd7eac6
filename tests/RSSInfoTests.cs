/*
 * Drives the tray feed reader form the way a user would: it shows the form, waits for the feed to
 * be read, then triggers clicks, menu items, timer ticks and paint calls, and checks the tray
 * icon, window and private fields. Private fields and protected event handlers are reached by
 * reflection, so renaming a field or handler in RSSInfo breaks these tests at run time. Each test
 * shares the autorun registry value and the default web proxy, which SetUp and TearDown reset so
 * that tests do not depend on each other's order.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using NUnit.Framework;

namespace SelveDex
{
    // Тесты работы программы: форма создается как в Program и управляется через свои обработчики и элементы.
    // Лента приходит с заглушки новостного сайта (stubs/rss_server.py) через http_proxy (tests/run).
    [TestFixture]
    public class RSSInfoTests
    {
        private const string КлючАвтозапуска = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private RSSInfo Форма;

        [SetUp]
        public void Подготовка()
        {
            // в Windows этот ключ есть всегда, в реестре Mono его надо создать
            Registry.CurrentUser.CreateSubKey(КлючАвтозапуска).DeleteValue("SelveDex", false);
        }

        [TearDown]
        public void Завершение()
        {
            // Some tests point the default proxy at a dead or fake address, so it is reset here
            // before the next test reads a feed.
            WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
            Registry.CurrentUser.OpenSubKey(КлючАвтозапуска, true).DeleteValue("SelveDex", false);
            if (Форма != null && !Форма.IsDisposed)
                Форма.Dispose();
            // The list is copied first because disposing a form removes it from OpenForms, and
            // changing a collection while enumerating it throws.
            foreach (Form форма in Application.OpenForms.Cast<Form>().ToArray())
                форма.Dispose();
        }

        // создание формы и первый показ, как в Application.Run, затем ожидание чтения ленты
        private void Запустить()
        {
            Форма = new RSSInfo();
            Форма.Show();
            ДождатьсяЧтения();
        }

        private void ДождатьсяЧтения()
        {
            // Reading is finished only when the fill flag is cleared and the tray text has reached
            // one of its two final values, success or error; 15 seconds covers a slow feed server.
            Assert.IsTrue(Ждать(() => !(bool)Поле("ИдетЗаполнение") && (Значок.Text == "Eltera News .NET" || Значок.Text == "Ошибка получения списка публикаций!"), 15000), "лента не прочитана");
            // последним поток чтения меняет значок в трее
            Ждать(() => false, 300);
        }

        /// <summary>
        /// Polls the condition every 20 ms and pumps the message loop with DoEvents, so timers and
        /// events on the form can run on this test thread while the test waits.
        /// </summary>
        private static bool Ждать(Func<bool> Условие, int Миллисекунд)
        {
            DateTime Срок = DateTime.Now.AddMilliseconds(Миллисекунд);
            while (!Условие() && DateTime.Now < Срок)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // The condition is checked once more after the loop, so a condition that becomes true
            // right at the deadline still counts as met.
            return Условие();
        }

        private object Поле(string Имя)
        {
            // Reads a private instance field of the form; a field name that does not exist makes
            // GetField return null and this line throw.
            return typeof(RSSInfo).GetField(Имя, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Форма);
        }

        private void ЗадатьПоле(string Имя, object Значение)
        {
            typeof(RSSInfo).GetField(Имя, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Форма, Значение);
        }

        // защищенный обработчик события элемента (OnClick, OnPaint, OnTick...)
        private static void Вызвать(object Элемент, string Метод, EventArgs Аргументы)
        {
            // Calls a protected handler directly, so the test does not depend on real mouse input
            // or a visible control.
            Элемент.GetType().GetMethod(Метод, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Элемент, new object[] { Аргументы });
        }

        private NotifyIcon Значок { get { return (NotifyIcon)Поле("ИконкаВТрее"); } }
        private string Заголовок { get { return ((Label)Поле("Заголовок")).Text; } }
        private ToolStripMenuItem Пункт(int Номер) { return (ToolStripMenuItem)((ContextMenuStrip)Поле("МенюRSS")).Items[Номер]; }

        private void ЩелчокПоЗначку()
        {
            // A single left click at point 0,0, which is what the tray icon handler receives on a
            // normal click.
            Вызвать(Значок, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }

        private void Кнопка(string Имя, int Раз = 1)
        {
            for (int i = 0; i < Раз; i++)
                ((Button)Поле(Имя)).PerformClick();
        }

        [Test]
        public void Старт()
        {
            // The autorun value exists before start-up, so the autorun menu item (index 2) is
            // expected to come up checked.
            Registry.CurrentUser.OpenSubKey(КлючАвтозапуска, true).SetValue("SelveDex", "SelveDex.exe");
            Запустить();

            Assert.AreEqual(CheckState.Checked, Пункт(2).CheckState);
            Assert.IsTrue(Значок.Visible);
            Assert.AreEqual("Eltera News .NET", Значок.Text);
            // The feed from the server has 12 items, although the window pages through only 10 of
            // them.
            Assert.AreEqual(12, ((XmlDocument)Поле("ДокументXML")).GetElementsByTagName("item").Count);
            Assert.IsTrue(((System.Windows.Forms.Timer)Поле("ТаймерОбновления")).Enabled);
            Assert.IsFalse(Форма.Visible, "окно скрывается при первом показе");
        }

        [Test]
        public void ОшибкаПолученияЛенты()
        {
            // сервер ленты недоступен
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            Запустить();

            Assert.AreEqual("Не удалось получить список публикаций", Значок.BalloonTipText);
            Assert.AreEqual("Ошибка получения списка публикаций!", Значок.Text);
            Assert.IsNull(Поле("ДокументXML"));

            // Clearing the text shows that the click itself puts the error text back and does not
            // open the window.
            Значок.Text = "";
            ЩелчокПоЗначку();
            Assert.AreEqual("Ошибка получения списка публикаций!", Значок.Text);
            Assert.IsFalse(Форма.Visible);
        }

        [Test]
        public void ПоказНовости()
        {
            Запустить();
            string ФайлHTML = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "RSS.html");
            // The file is deleted first, so the checks below read the copy written by this click
            // and not a stale one.
            File.Delete(ФайлHTML);

            ЩелчокПоЗначку();

            Assert.IsTrue(Форма.Visible);
            // The window sits at the right edge of the full screen and at the bottom of the
            // working area, just above the taskbar.
            Assert.AreEqual(Screen.PrimaryScreen.Bounds.Width - Форма.Width, Форма.Left);
            Assert.AreEqual(Screen.PrimaryScreen.WorkingArea.Height - Форма.Height, Форма.Top);
            Assert.AreEqual("Вышла новая версия библиотеки (1 из 10)", Заголовок);
            StringAssert.StartsWith("<!-- saved from url=(0014)about:internet -->", File.ReadAllText(ФайлHTML));
            // Entities are decoded so the checks can compare plain markup and Cyrillic text.
            string HTML = WebUtility.HtmlDecode(File.ReadAllText(ФайлHTML));
            StringAssert.Contains("<a href=\"http://www.example.org/news/1\"><b>Вышла новая версия библиотеки</b></a>", HTML);
            StringAssert.Contains("(Sat, 12 Dec 2026 10:00:00 +0300)", HTML);
            StringAssert.Contains("<p>Публикация <b>1</b>: вышла новая версия библиотеки.</p>", HTML);
        }

        [Test]
        public void ВпередИНазадПоКругуИзДесяти()
        {
            Запустить();
            ЩелчокПоЗначку();
            // Nine forward clicks from item 1 land on item 10; one more wraps back to item 1, and
            // back from item 1 goes to item 10.
            Кнопка("КнопкаВперед", 9);
            Assert.AreEqual("Тестирование интерфейсов (10 из 10)", Заголовок);

            Кнопка("КнопкаВперед");
            Assert.AreEqual("Вышла новая версия библиотеки (1 из 10)", Заголовок);

            Кнопка("КнопкаНазад");
            Assert.AreEqual("Тестирование интерфейсов (10 из 10)", Заголовок);

            // длинный заголовок обрезается до 64 символов
            Кнопка("КнопкаНазад");
            // Item 9 has a title longer than 64 characters, so only its first 64 characters are
            // shown, followed by "...".
            Assert.AreEqual("Очень длинный заголовок публикации, который не помещается в стро... (9 из 10)", Заголовок);
        }

        [Test]
        public void КороткаяЛентаНачинаетсяСначала()
        {
            Запустить();
            XmlDocument Лента = new XmlDocument();
            // A three-item feed is put in place of the downloaded one to check wrapping when the
            // feed is shorter than ten items.
            Лента.LoadXml("<rss><channel><title>Лента</title><item><title>Первая</title></item><item><title>Вторая</title></item><item><title>Третья</title></item></channel></rss>");
            ЗадатьПоле("ДокументXML", Лента);

            ЩелчокПоЗначку();
            Кнопка("КнопкаВперед", 2);
            // The counter still reads "of 10" while paging wraps on the real item count: 1,
            // forward twice to 3, forward to 1, forward to 2, back twice through 1 to 3.
            Assert.AreEqual("Третья (3 из 10)", Заголовок);

            Кнопка("КнопкаВперед");
            Assert.AreEqual("Первая (1 из 10)", Заголовок);

            Кнопка("КнопкаВперед");
            Assert.AreEqual("Вторая (2 из 10)", Заголовок);

            // назад от первой - последняя
            Кнопка("КнопкаНазад", 2);
            Assert.AreEqual("Третья (3 из 10)", Заголовок);
        }

        [Test]
        public void СкрытиеОкна()
        {
            Запустить();
            ЩелчокПоЗначку();
            // The close button's click handler is called directly, and the window must end up
            // hidden.
            Вызвать(Поле("КнопкаЗакрыть"), "OnClick", EventArgs.Empty);
            Assert.IsFalse(Форма.Visible);

            // закрытие видимого окна только скрывает его
            ЩелчокПоЗначку();
            // Closing a visible window only hides it; the form stays alive so the tray icon keeps
            // working.
            Форма.Close();
            Assert.IsFalse(Форма.Visible);
            Assert.IsFalse(Форма.IsDisposed);
        }

        [Test]
        public void ОПрограмме()
        {
            Запустить();
            // Menu item 0 opens the About form, which is found among the open forms.
            Пункт(0).PerformClick();

            Form О = Application.OpenForms.Cast<Form>().Single(ф => ф is About);
            Assert.IsTrue(О.Visible);
            Assert.AreEqual("О программе", О.Text);
            Assert.That(О.Controls.Cast<Control>().Any(э => э.Text == "SelveDex " + typeof(RSSInfo).Assembly.GetName().Version));
        }

        [Test]
        public void ОбновлениеИзМенюИПоТаймеру()
        {
            Запустить();
            ЩелчокПоЗначку();
            object Было = Поле("ДокументXML");

            Пункт(1).PerformClick();
            Assert.IsFalse(Форма.Visible);
            ДождатьсяЧтения();
            // AreNotSame checks that a new document object replaced the old one, not merely that
            // the contents are equal.
            Assert.AreNotSame(Было, Поле("ДокументXML"));

            Было = Поле("ДокументXML");
            // A timer tick starts the same refresh as the menu item.
            Вызвать(Поле("ТаймерОбновления"), "OnTick", EventArgs.Empty);
            ДождатьсяЧтения();
            Assert.AreNotSame(Было, Поле("ДокументXML"));
        }

        [Test]
        public void ПокаИдетПолучениеСписка()
        {
            // щелчок по значку сразу после старта, пока лента еще читается
            Форма = new RSSInfo();
            ЩелчокПоЗначку();
            Assert.AreEqual("Подождите, идет получение списка публикаций...", Значок.BalloonTipText);
            Assert.IsFalse(Форма.Visible);

            Форма.Show();
            ДождатьсяЧтения();
            object Было = Поле("ДокументXML");
            // Setting the flag by hand makes the form act as if a read were already running.
            ЗадатьПоле("ИдетЗаполнение", true);

            Пункт(1).PerformClick();
            Assert.AreEqual("Подождите, уже выполняется получение списка публикаций...", Значок.BalloonTipText);

            Вызвать(Поле("ТаймерОбновления"), "OnTick", EventArgs.Empty);
            // The 300 ms pause gives any read that was wrongly started time to replace the
            // document before the check.
            Ждать(() => false, 300);
            Assert.AreSame(Было, Поле("ДокументXML"));
        }

        [Test]
        public void Автозагрузка()
        {
            Запустить();
            // SetUp removed the autorun value, so the item starts unchecked.
            Assert.AreEqual(CheckState.Unchecked, Пункт(2).CheckState);
            RegistryKey Ключ = Registry.CurrentUser.OpenSubKey(КлючАвтозапуска);

            Пункт(2).PerformClick();
            Assert.AreEqual(CheckState.Checked, Пункт(2).CheckState);
            // Checking the item writes the executable path under the Run key, and unchecking it
            // removes the value again.
            Assert.AreEqual(Application.ExecutablePath, Ключ.GetValue("SelveDex"));

            Пункт(2).PerformClick();
            Assert.AreEqual(CheckState.Unchecked, Пункт(2).CheckState);
            Assert.IsNull(Ключ.GetValue("SelveDex"));
        }

        [Test]
        public void СписокПубликаций()
        {
            Запустить();
            ЩелчокПоЗначку();
            Пункт(3).PerformClick();

            Assert.IsFalse(Форма.Visible);
            Assert.AreEqual("Список публикаций", Значок.BalloonTipTitle);
            // The balloon lists every feed item, numbered from 1 and separated by "\n\r", twelve
            // in all.
            StringAssert.StartsWith("1. Вышла новая версия библиотеки\n\r2. Обзор редакторов кода\n\r", Значок.BalloonTipText);
            StringAssert.EndsWith("\n\r12. Новости недели", Значок.BalloonTipText);
        }

        [Test]
        public void ЗначкиПунктовМеню()
        {
            Запустить();
            // All five menu items are painted onto a magenta bitmap, and the pixel at 30,5 must
            // have been drawn over; the item text labels any failure.
            for (int Номер = 0; Номер < 5; Номер++)
            {
                using (Bitmap Рисунок = new Bitmap(200, 22))
                using (Graphics Холст = Graphics.FromImage(Рисунок))
                {
                    Холст.Clear(Color.Magenta);
                    Вызвать(Пункт(Номер), "OnPaint", new PaintEventArgs(Холст, new Rectangle(0, 0, 200, 22)));
                    Assert.AreNotEqual(Color.Magenta.ToArgb(), Рисунок.GetPixel(30, 5).ToArgb(), Пункт(Номер).Text);
                }
            }
        }

        [Test]
        public void ПереходПоСсылке()
        {
            Запустить();
            ЩелчокПоЗначку();
            WebBrowser Браузер = (WebBrowser)Поле("webBrowser1");

            // локальный RSS.html открывается в окне
            WebBrowserNavigatingEventArgs Переход = new WebBrowserNavigatingEventArgs(new Uri(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "RSS.html")), "");
            // Navigating to the local RSS.html file is not cancelled, and the window stays open.
            Вызвать(Браузер, "OnNavigating", Переход);
            Assert.IsFalse(Переход.Cancel);
            Assert.IsTrue(Форма.Visible);
        }

        [Test]
        public void Выход()
        {
            Запустить();
            ЩелчокПоЗначку();
            // завершение работы Windows открытое окно не отменяет
            FormClosingEventArgs Закрытие = new FormClosingEventArgs(CloseReason.WindowsShutDown, false);
            // When Windows shuts down, the form must not cancel closing even though its window is
            // visible.
            Вызвать(Форма, "OnFormClosing", Закрытие);
            Assert.IsFalse(Закрытие.Cancel);

            // выход при открытом окне
            Пункт(4).PerformClick();
            // The exit item (index 4) disposes the form instead of only hiding it.
            Assert.IsTrue(Форма.IsDisposed);

            // выход, пока идет чтение ленты: сервер принимает запрос и обрывает его уже после выхода
            TcpListener Сервер = new TcpListener(IPAddress.Loopback, 0);
            Сервер.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)Сервер.LocalEndpoint).Port);
            Форма = new RSSInfo();
            Форма.Show();
            // This tray text means the read has started, so exit is clicked while a request is
            // still pending.
            Ждать(() => Значок.Text == "Получение списка публикаций...", 5000);
            Пункт(4).PerformClick();
            // AcceptSocket blocks until the form's request connects; the socket is then closed
            // with no reply, so the read fails after the form is gone.
            Сервер.AcceptSocket().Close();
            Сервер.Stop();
            // поток чтения доходит до конца уже после выхода; ошибка в нем обрывает тесты (tests/run)
            Thread.Sleep(1000);
        }
    }
}
