/* Заглушка user32.dll для Mono: SetForegroundWindow (src/RSSInfo.Designer.cs).
   Окна здесь выводит X-сервер, поэтому функция ничего не делает и сообщает об успехе. */
int SetForegroundWindow(void *hwnd)
{
    return 1;
}
