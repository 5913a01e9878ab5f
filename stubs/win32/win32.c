/*
 * Stand-in for Windows: the few user32.dll and WinMM.dll functions SquawkBox calls, written
 * on Xlib for Mono on Linux. A window is an X window and its hWnd is the X id. Menus live in
 * this library's memory; a right-click on a window whose system menu was asked for opens a
 * plain popup listing it, and choosing an item posts WM_SYSCOMMAND with the item's id to the
 * window through Mono's _SWF_PostMessageAtom client message. PlaySound only checks the file,
 * as there is no sound device here.
 */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/keysym.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/select.h>

#define MAX_MENUS 64
#define MAX_ITEMS 64
#define MAX_SYSTEM_MENUS 16
#define MF_POPUP 0x10
#define MF_SEPARATOR 0x800
#define WM_SYSCOMMAND 0x112
#define FLASH_CAPTION 1
#define SND_FILENAME 0x20000
#define ITEM_HEIGHT 18

typedef struct { int flags; long id; char text[128]; } MenuItem;
typedef struct { int used; int count; MenuItem items[MAX_ITEMS]; } Menu;
typedef struct { long hwnd; long menu; int grabbed; } SystemMenu;
typedef struct { long hwnd; long id; int header; char text[140]; } Row;
typedef struct { int left, top, right, bottom; } RECT;
typedef struct { unsigned int cbSize; void *hwnd; int dwFlags; unsigned int uCount; int dwTimeout; } FLASHWINFO;
typedef int (*EnumWindowsProc)(int hWnd, int lParam);

static Menu menus[MAX_MENUS];
static SystemMenu systemMenus[MAX_SYSTEM_MENUS];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Display *queryDisplay;          /* used by the calling (UI) thread */
static Display *menuDisplay;           /* used by the menu thread only */
static int wakePipe[2];
static int xErrorSeen;
static int (*previousErrorHandler)(Display *, XErrorEvent *);

static int OnXError(Display *d, XErrorEvent *e)
{
    if (d == queryDisplay || d == menuDisplay)
    {
        xErrorSeen = 1;
        return 0;
    }
    return previousErrorHandler ? previousErrorHandler(d, e) : 0;
}

static Display *Query(void)
{
    if (!queryDisplay)
    {
        queryDisplay = XOpenDisplay(NULL);
        previousErrorHandler = XSetErrorHandler(OnXError);
    }
    return queryDisplay;
}

static int HasProperty(Display *d, Window w, const char *name)
{
    Atom type; int format; unsigned long n, after; unsigned char *data = NULL;
    Atom atom = XInternAtom(d, name, False);
    if (XGetWindowProperty(d, w, atom, 0, 0, False, AnyPropertyType, &type, &format, &n, &after, &data) != Success)
        return 0;
    if (data) XFree(data);
    return type != None;
}

/* The client window of a top-level window: itself, or the descendant a window manager marks */
static Window ClientOf(Display *d, Window w)
{
    Window root, parent, *children = NULL, found = 0;
    unsigned int n, i;
    if (HasProperty(d, w, "WM_STATE") || HasProperty(d, w, "WM_NAME"))
        return w;
    if (!XQueryTree(d, w, &root, &parent, &children, &n))
        return 0;
    for (i = 0; i < n && !found; i++)
        found = ClientOf(d, children[i]);
    if (children) XFree(children);
    return found;
}

int EnumWindows(EnumWindowsProc proc, int lParam)
{
    Display *d = Query();
    Window root, parent, *children = NULL;
    unsigned int n, i;
    if (!d || !XQueryTree(d, DefaultRootWindow(d), &root, &parent, &children, &n))
        return 0;
    Window *clients = calloc(n + 1, sizeof(Window));
    for (i = 0; i < n; i++)
    {
        Window client = ClientOf(d, children[i]);
        clients[i] = client ? client : children[i];
    }
    if (children) XFree(children);
    for (i = 0; i < n; i++)
        if (!proc((int)clients[i], lParam))
            break;
    free(clients);
    return 1;
}

int GetWindowText(int hWnd, char *title, int size)
{
    Display *d = Query();
    char *name = NULL;
    if (size <= 0 || !title) return 0;
    title[0] = 0;
    if (!d) return 0;
    xErrorSeen = 0;
    if (XFetchName(d, (Window)(unsigned int)hWnd, &name) && name && !xErrorSeen)
    {
        strncpy(title, name, size - 1);
        title[size - 1] = 0;
    }
    if (name) XFree(name);
    return (int)strlen(title);
}

int IsWindow(int hWnd)
{
    Display *d = Query();
    XWindowAttributes a;
    if (!d || hWnd == 0) return 0;
    xErrorSeen = 0;
    int ok = XGetWindowAttributes(d, (Window)(unsigned int)hWnd, &a);
    XSync(d, False);
    return ok && !xErrorSeen;
}

int GetWindowRect(int hWnd, RECT *rect)
{
    Display *d = Query();
    XWindowAttributes a;
    Window child;
    int x, y;
    if (!IsWindow(hWnd)) return 0;
    XGetWindowAttributes(d, (Window)(unsigned int)hWnd, &a);
    XTranslateCoordinates(d, (Window)(unsigned int)hWnd, DefaultRootWindow(d), 0, 0, &x, &y, &child);
    rect->left = x;
    rect->top = y;
    rect->right = x + a.width;
    rect->bottom = y + a.height;
    return 1;
}

int FlashWindowEx(FLASHWINFO *info)
{
    Display *d = Query();
    Window w = (Window)(unsigned long)info->hwnd, root, parent, *children = NULL;
    unsigned int n;
    if (!IsWindow((int)w)) return 0;
    /* the hint belongs on the top-level window that carries the title */
    while (!HasProperty(d, w, "WM_NAME") && XQueryTree(d, w, &root, &parent, &children, &n) && parent != root)
    {
        if (children) XFree(children);
        children = NULL;
        w = parent;
    }
    if (children) XFree(children);
    XWMHints *hints = XGetWMHints(d, w);
    XWMHints empty = { 0 };
    XWMHints *h = hints ? hints : &empty;
    if (info->dwFlags & FLASH_CAPTION)
        h->flags |= XUrgencyHint;
    else
        h->flags &= ~XUrgencyHint;
    XSetWMHints(d, w, h);
    XFlush(d);
    if (hints) XFree(hints);
    return 1;
}

int PlaySound(const char *name, int module, int flags)
{
    char path[4096], header[12];
    FILE *f;
    size_t i;
    if (!name) return 1;
    if (!(flags & SND_FILENAME)) return 0;
    snprintf(path, sizeof path, "%s", name);
    f = fopen(path, "rb");
    if (!f)
    {
        for (i = 0; path[i]; i++)
            if (path[i] == '\\') path[i] = '/';
        f = fopen(path, "rb");
    }
    if (!f) return 0;
    size_t got = fread(header, 1, sizeof header, f);
    fclose(f);
    if (got != sizeof header || memcmp(header, "RIFF", 4) || memcmp(header + 8, "WAVE", 4))
        return 0;
    fprintf(stderr, "PlaySound: %s\n", name);
    return 1;
}

/* ---- menus ---- */

static long NewMenu(void)
{
    int i;
    for (i = 0; i < MAX_MENUS; i++)
        if (!menus[i].used)
        {
            menus[i].used = 1;
            menus[i].count = 0;
            return i + 1;
        }
    return 0;
}

static Menu *MenuOf(long handle)
{
    if (handle < 1 || handle > MAX_MENUS || !menus[handle - 1].used) return NULL;
    return &menus[handle - 1];
}

long CreateMenu(void)
{
    pthread_mutex_lock(&lock);
    long handle = NewMenu();
    pthread_mutex_unlock(&lock);
    return handle;
}

int DestroyMenu(long handle)
{
    pthread_mutex_lock(&lock);
    Menu *m = MenuOf(handle);
    if (m) m->used = 0;
    pthread_mutex_unlock(&lock);
    return m != NULL;
}

int AppendMenu(long handle, int flags, long id, const char *text)
{
    pthread_mutex_lock(&lock);
    Menu *m = MenuOf(handle);
    int ok = m && m->count < MAX_ITEMS;
    if (ok)
    {
        MenuItem *item = &m->items[m->count++];
        item->flags = flags;
        item->id = id;
        snprintf(item->text, sizeof item->text, "%s", (text && !(flags & MF_SEPARATOR)) ? text : "");
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

int ModifyMenu(long handle, int position, int flags, long id, const char *text)
{
    int i, ok = 0;
    pthread_mutex_lock(&lock);
    Menu *m = MenuOf(handle);
    for (i = 0; m && i < m->count; i++)
        if (m->items[i].id == position && !(m->items[i].flags & (MF_POPUP | MF_SEPARATOR)))
        {
            m->items[i].id = id;
            snprintf(m->items[i].text, sizeof m->items[i].text, "%s", text ? text : "");
            ok = 1;
        }
    pthread_mutex_unlock(&lock);
    return ok;
}

/* Lists a menu as popup rows: a submenu's items follow its heading */
static int BuildRows(long hwnd, long handle, Row *rows, int count, int depth)
{
    Menu *m = MenuOf(handle);
    int i;
    for (i = 0; m && i < m->count && count < MAX_ITEMS * 2; i++)
    {
        MenuItem *item = &m->items[i];
        Row *row = &rows[count++];
        row->hwnd = hwnd;
        row->id = (item->flags & (MF_POPUP | MF_SEPARATOR)) ? 0 : item->id;
        row->header = (item->flags & MF_POPUP) != 0;
        snprintf(row->text, sizeof row->text, "%s%s", depth && item->text[0] ? "    " : "", item->text);
        if (row->header && depth == 0)
            count = BuildRows(hwnd, item->id, rows, count, 1);
    }
    return count;
}

static void DrawPopup(Display *d, Window popup, GC gc, Row *rows, int count, int width, int selected)
{
    int i, screen = DefaultScreen(d);
    XSetForeground(d, gc, WhitePixel(d, screen));
    XFillRectangle(d, popup, gc, 0, 0, width, count * ITEM_HEIGHT);
    for (i = 0; i < count; i++)
    {
        int y = i * ITEM_HEIGHT;
        if (i == selected && rows[i].id)
        {
            XSetForeground(d, gc, BlackPixel(d, screen));
            XFillRectangle(d, popup, gc, 0, y, width, ITEM_HEIGHT);
            XSetForeground(d, gc, WhitePixel(d, screen));
        }
        else
            XSetForeground(d, gc, BlackPixel(d, screen));
        if (rows[i].text[0])
            XDrawString(d, popup, gc, 8, y + ITEM_HEIGHT - 5, rows[i].text, (int)strlen(rows[i].text));
        else
            XDrawLine(d, popup, gc, 4, y + ITEM_HEIGHT / 2, width - 4, y + ITEM_HEIGHT / 2);
    }
    XSetForeground(d, gc, BlackPixel(d, screen));
    XDrawRectangle(d, popup, gc, 0, 0, width - 1, count * ITEM_HEIGHT - 1);
}

static void PostSysCommand(Display *d, long hwnd, long id)
{
    XEvent ev;
    memset(&ev, 0, sizeof ev);
    ev.xclient.type = ClientMessage;
    ev.xclient.window = (Window)hwnd;
    ev.xclient.message_type = XInternAtom(d, "_SWF_PostMessageAtom", False);
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = hwnd;
    ev.xclient.data.l[1] = WM_SYSCOMMAND;
    ev.xclient.data.l[2] = id;
    ev.xclient.data.l[3] = 0;
    XSendEvent(d, (Window)hwnd, False, NoEventMask, &ev);
    XFlush(d);
}

/* Shows the window's system menu at the pointer until an item is chosen or it is dismissed */
static void RunPopup(Display *d, long hwnd, int x, int y)
{
    static Row rows[MAX_ITEMS * 2];
    int i, count = 0, width = 120, selected = -1, screen = DefaultScreen(d);
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_SYSTEM_MENUS; i++)
        if (systemMenus[i].hwnd == hwnd)
            count = BuildRows(hwnd, systemMenus[i].menu, rows, 0, 0);
    pthread_mutex_unlock(&lock);
    if (count == 0) return;
    XFontStruct *font = XLoadQueryFont(d, "fixed");
    for (i = 0; i < count && font; i++)
    {
        int w = XTextWidth(font, rows[i].text, (int)strlen(rows[i].text)) + 24;
        if (w > width) width = w;
    }
    XSetWindowAttributes attributes;
    attributes.override_redirect = True;
    attributes.background_pixel = WhitePixel(d, screen);
    Window popup = XCreateWindow(d, DefaultRootWindow(d), x, y, width, count * ITEM_HEIGHT, 0, CopyFromParent,
                                 InputOutput, CopyFromParent, CWOverrideRedirect | CWBackPixel, &attributes);
    XSelectInput(d, popup, ExposureMask | ButtonPressMask | PointerMotionMask | KeyPressMask);
    XMapRaised(d, popup);
    GC gc = XCreateGC(d, popup, 0, NULL);
    if (font) XSetFont(d, gc, font->fid);
    XGrabPointer(d, popup, True, ButtonPressMask | PointerMotionMask, GrabModeAsync, GrabModeAsync, None, None, CurrentTime);
    XGrabKeyboard(d, popup, True, GrabModeAsync, GrabModeAsync, CurrentTime);
    for (;;)
    {
        XEvent ev;
        XNextEvent(d, &ev);
        if (ev.type == Expose)
            DrawPopup(d, popup, gc, rows, count, width, selected);
        else if (ev.type == MotionNotify)
        {
            int row = (ev.xmotion.x >= 0 && ev.xmotion.x < width) ? ev.xmotion.y / ITEM_HEIGHT : -1;
            if (row != selected)
            {
                selected = row;
                DrawPopup(d, popup, gc, rows, count, width, selected);
            }
        }
        else if (ev.type == KeyPress && XLookupKeysym(&ev.xkey, 0) == XK_Escape)
            break;
        else if (ev.type == ButtonPress)
        {
            int inside = ev.xbutton.x >= 0 && ev.xbutton.x < width && ev.xbutton.y >= 0 && ev.xbutton.y < count * ITEM_HEIGHT;
            if (!inside)
                break;
            Row *row = &rows[ev.xbutton.y / ITEM_HEIGHT];
            if (row->id)
            {
                XUngrabPointer(d, CurrentTime);
                XUngrabKeyboard(d, CurrentTime);
                XDestroyWindow(d, popup);
                PostSysCommand(d, row->hwnd, row->id);
                popup = 0;
                break;
            }
        }
    }
    if (popup)
    {
        XUngrabPointer(d, CurrentTime);
        XUngrabKeyboard(d, CurrentTime);
        XDestroyWindow(d, popup);
    }
    XFreeGC(d, gc);
    if (font) XFreeFont(d, font);
    XFlush(d);
}

static void *MenuThread(void *unused)
{
    int fd = ConnectionNumber(menuDisplay), i;
    for (;;)
    {
        pthread_mutex_lock(&lock);
        for (i = 0; i < MAX_SYSTEM_MENUS; i++)
            if (systemMenus[i].hwnd && !systemMenus[i].grabbed)
            {
                XGrabButton(menuDisplay, Button3, AnyModifier, (Window)systemMenus[i].hwnd, False, ButtonPressMask,
                            GrabModeAsync, GrabModeAsync, None, None);
                systemMenus[i].grabbed = 1;
            }
        pthread_mutex_unlock(&lock);
        XFlush(menuDisplay);
        while (XPending(menuDisplay))
        {
            XEvent ev;
            XNextEvent(menuDisplay, &ev);
            /* The press's grab is kept until the popup takes the pointer, so that the button's
               release never reaches the window as a click */
            if (ev.type == ButtonPress)
                RunPopup(menuDisplay, (long)ev.xbutton.window, ev.xbutton.x_root, ev.xbutton.y_root);
        }
        fd_set fds;
        FD_ZERO(&fds);
        FD_SET(fd, &fds);
        FD_SET(wakePipe[0], &fds);
        if (select((fd > wakePipe[0] ? fd : wakePipe[0]) + 1, &fds, NULL, NULL, NULL) > 0 && FD_ISSET(wakePipe[0], &fds))
        {
            char c;
            if (read(wakePipe[0], &c, 1) < 0) break;
        }
    }
    return NULL;
}

/* bRevert non-zero empties the window's system menu; zero returns its handle */
long GetSystemMenu(int hWnd, int bRevert)
{
    int i, slot = -1, start = 0;
    long handle = 0;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_SYSTEM_MENUS; i++)
    {
        if (systemMenus[i].hwnd == hWnd) { slot = i; break; }
        if (slot < 0 && !systemMenus[i].hwnd) slot = i;
    }
    if (slot >= 0)
    {
        SystemMenu *s = &systemMenus[slot];
        if (s->hwnd != hWnd)
        {
            s->hwnd = hWnd;
            s->menu = NewMenu();
            s->grabbed = 0;
        }
        if (bRevert)
        {
            Menu *m = MenuOf(s->menu);
            if (m) m->count = 0;
        }
        else
            handle = s->menu;
        if (!menuDisplay)
        {
            menuDisplay = XOpenDisplay(NULL);
            start = menuDisplay && pipe(wakePipe) == 0;
        }
    }
    pthread_mutex_unlock(&lock);
    Query();
    if (start)
    {
        pthread_t thread;
        pthread_create(&thread, NULL, MenuThread, NULL);
        pthread_detach(thread);
    }
    if (menuDisplay && write(wakePipe[1], "w", 1) < 0)
        return 0;
    return handle;
}
