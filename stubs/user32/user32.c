/* Stand-in for Windows' user32 SendMessage, which this machine does not have: built into
   libuser32.so beside Indexer.exe. WM_COPYDATA prints the text the receiving window would get;
   the list view header messages answer non-zero so the sort arrow can be set. */
#include <stdint.h>
#include <stdio.h>

#define WM_COPYDATA 0x4A
#define LVM_GETHEADER 0x101F
#define HDM_GETITEM 0x120B
#define HDM_SETITEM 0x120C

typedef struct
{
    intptr_t dwData;
    int cbData;
    const uint16_t *lpData;
} COPYDATASTRUCT;

/* Writes UTF-16 text, up to its first NUL, as UTF-8. */
static void print_utf16(const uint16_t *text, int count)
{
    for (int i = 0; i < count && text[i] != 0; i++)
    {
        uint32_t c = text[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < count && text[i + 1] >= 0xDC00 && text[i + 1] < 0xE000)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (text[++i] - 0xDC00);
        }
        if (c < 0x80)
            putchar(c);
        else if (c < 0x800)
            printf("%c%c", 0xC0 | (c >> 6), 0x80 | (c & 0x3F));
        else if (c < 0x10000)
            printf("%c%c%c", 0xE0 | (c >> 12), 0x80 | ((c >> 6) & 0x3F), 0x80 | (c & 0x3F));
        else
            printf("%c%c%c%c", 0xF0 | (c >> 18), 0x80 | ((c >> 12) & 0x3F), 0x80 | ((c >> 6) & 0x3F), 0x80 | (c & 0x3F));
    }
}

intptr_t SendMessage(intptr_t hWnd, unsigned int msg, intptr_t wParam, void *lParam)
{
    switch (msg)
    {
    case WM_COPYDATA:
    {
        const COPYDATASTRUCT *data = lParam;
        printf("WM_COPYDATA to %ld: ", (long)hWnd);
        print_utf16(data->lpData, data->cbData / 2);
        printf("\n");
        fflush(stdout);
        return 1;
    }
    case LVM_GETHEADER:
    case HDM_GETITEM:
    case HDM_SETITEM:
        return 1;
    default:
        return 0;
    }
}
