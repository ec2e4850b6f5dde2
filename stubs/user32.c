/*
 * Small replacement for the Windows user32 library (not Microsoft's code), built as user32.dll so
 * that the game's DllImport finds it. It keeps the one window's title and the desktop wallpaper's
 * path, and prints each change on standard output.
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define SPI_SETDESKWALLPAPER 20
#define SPI_GETDESKWALLPAPER 0x73

static uint16_t window_title[512];
static char wallpaper[4096];

static void print_utf16(const uint16_t *text)
{
    for (; text && *text; text++) {
        unsigned c = *text;
        if (c < 0x80) putchar((int)c);
        else if (c < 0x800) { putchar(0xC0 | (c >> 6)); putchar(0x80 | (c & 0x3F)); }
        else { putchar(0xE0 | (c >> 12)); putchar(0x80 | ((c >> 6) & 0x3F)); putchar(0x80 | (c & 0x3F)); }
    }
}

/* The game has one window, so any search finds it. */
void *FindWindow(const uint16_t *class_name, const uint16_t *window_name)
{
    (void)class_name;
    (void)window_name;
    return (void *)1;
}

int SetWindowText(void *window, const uint16_t *text)
{
    size_t i = 0;
    if (window == NULL) return 0;
    for (; text && text[i] && i < 511; i++) window_title[i] = text[i];
    window_title[i] = 0;
    printf("[user32] window title: ");
    print_utf16(window_title);
    printf("\n");
    fflush(stdout);
    return 1;
}

int GetWindowText(void *window, uint16_t *text, int max_count)
{
    int i = 0;
    if (window == NULL || max_count <= 0) return 0;
    for (; window_title[i] && i < max_count - 1; i++) text[i] = window_title[i];
    text[i] = 0;
    return i;
}

int SystemParametersInfo(int action, int param, char *value, int flags)
{
    (void)flags;
    if (action == SPI_SETDESKWALLPAPER) {
        snprintf(wallpaper, sizeof wallpaper, "%s", value ? value : "");
        printf("[user32] desktop wallpaper: %s\n", wallpaper);
        fflush(stdout);
        return 1;
    }
    if (action == SPI_GETDESKWALLPAPER && param > 0) {
        snprintf(value, (size_t)param, "%s", wallpaper);
        return 1;
    }
    return 0;
}

/* The wide-character names, for callers that ask for them. */
void *FindWindowW(const uint16_t *c, const uint16_t *w) { return FindWindow(c, w); }
int SetWindowTextW(void *window, const uint16_t *text) { return SetWindowText(window, text); }
int GetWindowTextW(void *window, uint16_t *text, int max_count) { return GetWindowText(window, text, max_count); }
