/*
 * Stand-in for Windows' user32.dll under Mono, which otherwise answers DllImport("user32.dll")
 * with its own library: there SendMessage only logs and GetScrollInfo/SetScrollInfo are missing.
 * Mono probes libuser32.dll.so in the calling assembly's folder first, so the build compiles this
 * file there. It keeps, per window, what RichTextBox43 sets and reads back: the event mask
 * (EM_SETEVENTMASK), the redraw flag (WM_SETREDRAW) and the vertical scroll position (WM_VSCROLL
 * with SB_THUMBPOSITION, and Get/SetScrollInfo with SIF_POS). It has no text layout, so
 * EM_CHARFROMPOS answers 0.
 */
#include <stdint.h>

#define WM_SETREDRAW 11
#define WM_VSCROLL 277
#define EM_SETEVENTMASK 1093
#define SB_VERT 1
#define SB_THUMBPOSITION 4
#define SIF_POS 4
#define MAX_WINDOWS 256

typedef struct {
	uint32_t cbSize;
	uint32_t fMask;
	int32_t nMin;
	int32_t nMax;
	uint32_t nPage;
	int32_t nPos;
	int32_t nTrackPos;
} SCROLLINFO;

typedef struct {
	void *hwnd;
	intptr_t eventMask;
	int redraw;
	int32_t verticalPosition;
} WindowState;

static WindowState windows[MAX_WINDOWS];
static int windowCount;

/* The state of a window, made on first use; when the table is full a slot chosen by the handle is reused. */
static WindowState *state_of(void *hwnd)
{
	int i;
	WindowState *state;

	for (i = 0; i < windowCount; i++) {
		if (windows[i].hwnd == hwnd)
			return &windows[i];
	}
	state = &windows[windowCount < MAX_WINDOWS ? windowCount++ : (int)((uintptr_t)hwnd % MAX_WINDOWS)];
	state->hwnd = hwnd;
	state->eventMask = 0;
	state->redraw = 1;
	state->verticalPosition = 0;
	return state;
}

intptr_t SendMessage(void *hwnd, int msg, intptr_t wParam, intptr_t lParam)
{
	WindowState *state = state_of(hwnd);
	intptr_t previous;

	switch (msg) {
	case EM_SETEVENTMASK:
		previous = state->eventMask;
		state->eventMask = lParam;
		return previous;
	case WM_SETREDRAW:
		state->redraw = wParam != 0;
		return 0;
	case WM_VSCROLL:
		if ((wParam & 0xFFFF) == SB_THUMBPOSITION)
			state->verticalPosition = (int32_t)((wParam >> 16) & 0xFFFF);
		return 0;
	default:
		return 0;
	}
}

int GetScrollInfo(void *hwnd, int bar, SCROLLINFO *info)
{
	if (bar != SB_VERT)
		return 0;
	if (info->fMask & SIF_POS)
		info->nPos = state_of(hwnd)->verticalPosition;
	return 1;
}

int SetScrollInfo(void *hwnd, int bar, SCROLLINFO *info, int redraw)
{
	WindowState *state = state_of(hwnd);

	if (bar != SB_VERT)
		return 0;
	if (info->fMask & SIF_POS)
		state->verticalPosition = info->nPos;
	return state->verticalPosition;
}
