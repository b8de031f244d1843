/*
 * Stand-in for the two window-style functions of the Windows user32 library that Text.cs calls
 * (GetWindowLong/SetWindowLong, to make its rich text boxes transparent). There is no user32
 * under Mono on Linux; this library answers as a window without extended styles would and
 * changes nothing. Mono finds it as "user32.dll" through the name libuser32.so beside SAS.dll.
 */
int GetWindowLong(void *hWnd, int nIndex)
{
    return 0;
}

int SetWindowLong(void *hWnd, int nIndex, int dwNewLong)
{
    return 0;
}
