/*
 * Stand-in for the Windows API entry points the tree imports (user32, kernel32, winmm, dwmapi,
 * gdi32), for running under Mono on Linux. Built by stubs/Stubs.csproj (gcc) into stubs/bin/libwinapi.so and
 * mapped per assembly by dllmap lines in <Assembly>.dll.config / .exe.config.
 *
 * Timers and counters do real work (clock_gettime, one thread per multimedia timer).
 * LoadLibrary/GetProcAddress/FreeLibrary are dlopen/dlsym/dlclose (a '\' in a path reads as '/').
 * PostMessage/SendMessage hand the
 * message to Mono's own Windows Forms message queue. The sound card is a device with no Linux
 * counterpart here: waveOut plays buffers into nothing at real-time pace, and waveIn records a
 * 1 kHz test tone at real-time pace; both return the buffers the way winmm does (WHDR_DONE, then
 * the callback function, a window message or the event). Window decoration, caret, key state and font
 * registration answer as a system without those features would.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <math.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef uint32_t UINT;

static int64_t now_ns(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return (int64_t)ts.tv_sec * 1000000000LL + ts.tv_nsec;
}

static void sleep_until(int64_t ns)
{
	struct timespec ts = { ns / 1000000000LL, ns % 1000000000LL };
	while (clock_nanosleep(CLOCK_MONOTONIC, TIMER_ABSTIME, &ts, NULL) != 0)
		;
}

/* Mono's embedding API, when the library runs inside Mono */
static void *mono_fn(const char *name) { return dlsym(RTLD_DEFAULT, name); }

static void *mono_domain(void)
{
	void *(*get)(void) = mono_fn("mono_domain_get");
	return get ? get() : NULL;
}

/* A thread of this library joins the caller's application domain only while it calls back into
   managed code: Mono would wait at exit for an attached thread that blocks in here. */
static void *join_mono(void *domain)
{
	void *(*attach)(void *) = mono_fn("mono_thread_attach");
	int (*set)(void *, int) = mono_fn("mono_domain_set");
	void *thread;
	if (!domain || !attach || !set)
		return NULL;
	thread = attach(domain);
	set(domain, 0);
	return thread;
}

static void leave_mono(void *thread)
{
	void (*detach)(void *) = mono_fn("mono_thread_detach");
	void (*unregister)(void) = mono_fn("mono_thread_info_detach");
	if (thread && detach && unregister) {
		detach(thread);
		unregister();
	}
}

/* ---- kernel32 ---- */

int QueryPerformanceCounter(int64_t *count) { *count = now_ns(); return 1; }
int QueryPerformanceFrequency(int64_t *freq) { *freq = 1000000000LL; return 1; }
uint64_t GetTickCount64(void) { return (uint64_t)(now_ns() / 1000000LL); }
void *LoadLibrary(const char *path)
{
	char unix_path[4096];
	size_t i;
	for (i = 0; path[i] && i < sizeof unix_path - 1; i++)
		unix_path[i] = path[i] == '\\' ? '/' : path[i];
	unix_path[i] = 0;
	return dlopen(unix_path, RTLD_NOW);
}
void *GetProcAddress(void *module, const char *name) { return module ? dlsym(module, name) : NULL; }
int FreeLibrary(void *module) { return module && dlclose(module) == 0; }

/* ---- winmm: multimedia timers ---- */

typedef void (*TIMEPROC)(UINT id, UINT msg, uintptr_t user, uintptr_t dw1, uintptr_t dw2);

#define MAX_TIMERS 256
static struct mmtimer {
	volatile int used, killed;
	UINT delay, periodic;
	TIMEPROC proc;
	uintptr_t user;
	void *domain;
} timers[MAX_TIMERS];
static pthread_mutex_t timer_lock = PTHREAD_MUTEX_INITIALIZER;

UINT timeGetTime(void) { return (UINT)(now_ns() / 1000000LL); }
UINT timeBeginPeriod(UINT period) { return 0; }
UINT timeEndPeriod(UINT period) { return 0; }

static void *timer_thread(void *arg)
{
	UINT id = (UINT)(uintptr_t)arg;
	struct mmtimer *t = &timers[id - 1];
	int64_t next = now_ns();
	do {
		next += (int64_t)t->delay * 1000000LL;
		sleep_until(next);
		if (t->killed)
			break;
		void *thread = join_mono(t->domain);
		t->proc(id, 0, t->user, 0, 0);
		leave_mono(thread);
	} while (t->periodic && !t->killed);
	pthread_mutex_lock(&timer_lock);
	t->used = 0;
	pthread_mutex_unlock(&timer_lock);
	return NULL;
}

UINT timeSetEvent(UINT delay, UINT resolution, TIMEPROC proc, uintptr_t user, UINT flags)
{
	pthread_t th;
	UINT id = 0;
	pthread_mutex_lock(&timer_lock);
	for (int i = 0; i < MAX_TIMERS; i++)
		if (!timers[i].used) {
			timers[i] = (struct mmtimer){ 1, 0, delay ? delay : 1, flags & 1, proc, user, mono_domain() };
			id = i + 1;
			break;
		}
	pthread_mutex_unlock(&timer_lock);
	if (id == 0)
		return 0;
	if (pthread_create(&th, NULL, timer_thread, (void *)(uintptr_t)id) != 0) {
		timers[id - 1].used = 0;
		return 0;
	}
	pthread_detach(th);
	return id;
}

UINT timeKillEvent(UINT id)
{
	if (id == 0 || id > MAX_TIMERS || !timers[id - 1].used)
		return 97; /* MMSYSERR_INVALPARAM */
	timers[id - 1].killed = 1;
	return 0;
}

/* ---- user32: messages go to Mono's Windows Forms queue through its embedding API ---- */

/* Windows Forms of the calling thread's application domain (a managed caller, or a thread of
   this library that has joined the domain of the caller that opened the device) */
static intptr_t xplatui_call(const char *name, void *hwnd, UINT msg, intptr_t wp, intptr_t lp)
{
	void *(*load)(const char *, int *) = mono_fn("mono_assembly_load_with_partial_name");
	void *(*image)(void *) = mono_fn("mono_assembly_get_image");
	void *(*klass)(void *, const char *, const char *) = mono_fn("mono_class_from_name");
	void *(*method)(void *, const char *, int) = mono_fn("mono_class_get_method_from_name");
	void *(*invoke)(void *, void *, void **, void **) = mono_fn("mono_runtime_invoke");
	void *(*unbox)(void *) = mono_fn("mono_object_unbox");
	void *a, *k, *m, *exc = NULL, *ret;
	int32_t m32 = (int32_t)msg;
	void *args[4] = { &hwnd, &m32, &wp, &lp };
	if (!load || !image || !klass || !method || !invoke || !unbox)
		return 0;
	if (!(a = load("System.Windows.Forms", NULL)) || !(k = klass(image(a), "System.Windows.Forms", "XplatUI"))
	    || !(m = method(k, name, 4)))
		return 0;
	ret = invoke(m, NULL, args, &exc);
	if (exc || !ret)
		return 0;
	return name[0] == 'P' ? *(uint8_t *)unbox(ret) : *(intptr_t *)unbox(ret);
}

int PostMessage(void *hwnd, UINT msg, intptr_t wp, intptr_t lp) { return (int)xplatui_call("PostMessage", hwnd, msg, wp, lp); }
intptr_t SendMessage(void *hwnd, UINT msg, intptr_t wp, intptr_t lp) { return xplatui_call("SendMessage", hwnd, msg, wp, lp); }

UINT RegisterWindowMessage(const char *name)
{
	static UINT next = 0xC000;
	static struct { char name[128]; UINT id; } known[64];
	static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
	UINT id = 0;
	pthread_mutex_lock(&lock);
	for (UINT i = 0; i < next - 0xC000 && !id; i++)
		if (strncmp(known[i].name, name, 127) == 0)
			id = known[i].id;
	if (!id && next - 0xC000 < 64) {
		strncpy(known[next - 0xC000].name, name, 127);
		id = known[next - 0xC000].id = next;
		next++;
	}
	pthread_mutex_unlock(&lock);
	return id;
}

short GetAsyncKeyState(int key) { return 0; }
void *WindowFromPoint(int64_t pt) { return NULL; }
void *GetWindowDC(void *hwnd) { return NULL; }
int ReleaseDC(void *hwnd, void *hdc) { return 0; }
void *GetSystemMenu(void *hwnd, int revert) { return NULL; }
int EnableMenuItem(void *menu, UINT item, UINT enable) { return -1; }
int CreateCaret(void *hwnd, void *bitmap, int w, int h) { return 0; }
int ShowCaret(void *hwnd) { return 0; }
int SetCaretBlinkTime(UINT ms) { return 0; }
int DestroyCaret(void) { return 0; }

/* ---- dwmapi (#127, #131) and gdi32: no desktop composition, no private GDI fonts ---- */

#define DWM_E_COMPOSITIONDISABLED ((int32_t)0x80263001)
int32_t DwmGetColorizationParameters(void *params) { return DWM_E_COMPOSITIONDISABLED; }
int32_t DwmSetColorizationParameters(void *params, int unknown) { return DWM_E_COMPOSITIONDISABLED; }
void *AddFontMemResourceEx(void *font, UINT size, void *pdv, UINT *count) { *count = 0; return NULL; }
int RemoveFontMemResourceEx(void *handle) { return 0; }

/* ---- winmm: one wave-out and one wave-in device ---- */

typedef struct wavehdr {
	char *lpData;
	UINT dwBufferLength, dwBytesRecorded;
	uintptr_t dwUser;
	UINT dwFlags, dwLoops;
	struct wavehdr *lpNext;
	uintptr_t reserved;
} WAVEHDR;

typedef struct {
	uint16_t wFormatTag, nChannels;
	UINT nSamplesPerSec, nAvgBytesPerSec;
	uint16_t nBlockAlign, wBitsPerSample, cbSize;
} WAVEFORMATEX;

#define WHDR_DONE 1
#define WHDR_PREPARED 2
#define WHDR_INQUEUE 0x10
#define CALLBACK_TYPEMASK 0x70000
#define CALLBACK_WINDOW 0x10000
#define CALLBACK_FUNCTION 0x30000
#define CALLBACK_EVENT 0x50000
#define WOM_DONE 0x3BD
#define WIM_DATA 0x3C0
#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_INVALHANDLE 5
#define WAVERR_STILLPLAYING 33

typedef void (*WAVEPROC)(void *h, UINT msg, uintptr_t inst, uintptr_t p1, uintptr_t p2);

typedef struct wavedev {
	int input, running, closing;
	WAVEFORMATEX fmt;
	uintptr_t callback, instance;
	UINT flags;
	void *domain;    /* of the caller that opened it */
	WAVEHDR *queue[64];
	int count;
	int64_t next;    /* when the buffer at the head of the queue is full/played */
	double phase;    /* of the test tone */
	pthread_mutex_t lock;
	pthread_cond_t cond;
} WAVEDEV;

static int64_t buffer_ns(WAVEDEV *d, WAVEHDR *h)
{
	UINT rate = d->fmt.nAvgBytesPerSec ? d->fmt.nAvgBytesPerSec : 1;
	return (int64_t)h->dwBufferLength * 1000000000LL / rate;
}

static void fill_tone(WAVEDEV *d, WAVEHDR *h)
{
	int ch = d->fmt.nChannels ? d->fmt.nChannels : 1;
	memset(h->lpData, 0, h->dwBufferLength);
	if (d->fmt.wFormatTag == 1 && d->fmt.wBitsPerSample == 16) {
		int16_t *s = (int16_t *)h->lpData;
		for (UINT i = 0; i + ch <= h->dwBufferLength / 2; i += ch) {
			int16_t v = (int16_t)(8000 * sin(d->phase));
			for (int c = 0; c < ch; c++)
				s[i + c] = v;
			d->phase += 2 * M_PI * 1000.0 / d->fmt.nSamplesPerSec;
		}
	}
	h->dwBytesRecorded = h->dwBufferLength;
}

/* the event of CALLBACK_EVENT is a handle of Mono's own wait handles: set by Mono */
static void set_event(void *handle)
{
	void *(*corlib)(void) = mono_fn("mono_get_corlib");
	void *(*klass)(void *, const char *, const char *) = mono_fn("mono_class_from_name");
	void *(*method)(void *, const char *, int) = mono_fn("mono_class_get_method_from_name");
	void *(*invoke)(void *, void *, void **, void **) = mono_fn("mono_runtime_invoke");
	void *k, *m, *exc = NULL, *args[1] = { &handle };
	if (corlib && klass && method && invoke && (k = klass(corlib(), "System.Threading", "NativeEventCalls"))
	    && (m = method(k, "SetEvent_internal", 1)))
		invoke(m, NULL, args, &exc);
}

static void *wave_thread(void *arg)
{
	WAVEDEV *d = arg;
	pthread_mutex_lock(&d->lock);
	while (!d->closing) {
		if (!d->running || d->count == 0) {
			pthread_cond_wait(&d->cond, &d->lock);
			d->next = 0;
			continue;
		}
		WAVEHDR *h = d->queue[0];
		if (d->next == 0)
			d->next = now_ns() + buffer_ns(d, h);
		pthread_mutex_unlock(&d->lock);
		sleep_until(d->next);
		pthread_mutex_lock(&d->lock);
		if (d->closing || !d->running || d->count == 0 || d->queue[0] != h)
			continue;
		if (d->input)
			fill_tone(d, h);
		memmove(d->queue, d->queue + 1, --d->count * sizeof(WAVEHDR *));
		h->dwFlags = (h->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
		d->next = d->count ? d->next + buffer_ns(d, d->queue[0]) : 0;
		pthread_mutex_unlock(&d->lock);
		UINT msg = d->input ? WIM_DATA : WOM_DONE;
		void *thread = join_mono(d->domain);
		if ((d->flags & CALLBACK_TYPEMASK) == CALLBACK_FUNCTION && d->callback)
			((WAVEPROC)d->callback)(d, msg, d->instance, (uintptr_t)h, 0);
		else if ((d->flags & CALLBACK_TYPEMASK) == CALLBACK_WINDOW && d->callback)
			xplatui_call("PostMessage", (void *)d->callback, msg, (intptr_t)d, (intptr_t)h);
		else if ((d->flags & CALLBACK_TYPEMASK) == CALLBACK_EVENT && d->callback)
			set_event((void *)d->callback);
		leave_mono(thread);
		pthread_mutex_lock(&d->lock);
	}
	pthread_mutex_unlock(&d->lock);
	pthread_mutex_destroy(&d->lock);
	pthread_cond_destroy(&d->cond);
	free(d);
	return NULL;
}

static UINT wave_open(WAVEDEV **out, uintptr_t dev, const WAVEFORMATEX *fmt, uintptr_t cb, uintptr_t inst, UINT flags, int input)
{
	pthread_t th;
	if (dev != 0 && dev != (uintptr_t)-1 && dev != 0xFFFFFFFF)
		return MMSYSERR_BADDEVICEID;
	WAVEDEV *d = calloc(1, sizeof(WAVEDEV));
	d->input = input;
	d->running = !input;
	d->fmt = *fmt;
	d->callback = cb;
	d->instance = inst;
	d->flags = flags;
	d->domain = mono_domain();
	pthread_mutex_init(&d->lock, NULL);
	pthread_cond_init(&d->cond, NULL);
	pthread_create(&th, NULL, wave_thread, d);
	pthread_detach(th);
	*out = d;
	return 0;
}

static UINT wave_add(WAVEDEV *d, WAVEHDR *h)
{
	if (!d)
		return MMSYSERR_INVALHANDLE;
	pthread_mutex_lock(&d->lock);
	if (d->count < 64) {
		h->dwFlags = (h->dwFlags & ~WHDR_DONE) | WHDR_INQUEUE;
		h->dwBytesRecorded = 0;
		d->queue[d->count++] = h;
	}
	pthread_cond_signal(&d->cond);
	pthread_mutex_unlock(&d->lock);
	return 0;
}

static UINT wave_set(WAVEDEV *d, int running, int reset)
{
	if (!d)
		return MMSYSERR_INVALHANDLE;
	pthread_mutex_lock(&d->lock);
	d->running = running;
	if (reset) {
		for (int i = 0; i < d->count; i++)
			d->queue[i]->dwFlags = (d->queue[i]->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
		d->count = 0;
	}
	pthread_cond_signal(&d->cond);
	pthread_mutex_unlock(&d->lock);
	return 0;
}

static UINT wave_close(WAVEDEV *d)
{
	if (!d)
		return MMSYSERR_INVALHANDLE;
	pthread_mutex_lock(&d->lock);
	d->closing = 1;
	pthread_cond_signal(&d->cond);
	pthread_mutex_unlock(&d->lock);
	return 0;
}

static UINT prepare(WAVEHDR *h) { h->dwFlags |= WHDR_PREPARED; return 0; }
static UINT unprepare(WAVEHDR *h)
{
	if (h->dwFlags & WHDR_INQUEUE)
		return WAVERR_STILLPLAYING;
	h->dwFlags &= ~WHDR_PREPARED;
	return 0;
}

/* WAVEOUTCAPS / WAVEINCAPS (the 2-variants when big enough): the name is narrow or wide as
   the caller's structure size tells */
static UINT dev_caps(void *caps, UINT size, const char *name, int input)
{
	unsigned char *p = caps;
	int wide = input ? (size == 80 || size == 128) : (size == 84 || size == 132);
	int namelen = wide ? 64 : 32;
	memset(p, 0, size);
	for (int i = 0; name[i] && i < 31; i++)
		p[8 + (wide ? 2 * i : i)] = name[i];
	*(UINT *)(p + 8 + namelen) = 0xFFFFF;           /* dwFormats: all the standard ones */
	*(uint16_t *)(p + 12 + namelen) = 2;            /* wChannels */
	return 0;
}

UINT waveOutGetNumDevs(void) { return 1; }
UINT waveOutGetDevCaps(uintptr_t dev, void *caps, UINT size) { return dev > 0 && dev != (uintptr_t)-1 ? MMSYSERR_BADDEVICEID : dev_caps(caps, size, "Stand-in output", 0); }
UINT waveOutOpen(WAVEDEV **h, uintptr_t dev, const WAVEFORMATEX *fmt, uintptr_t cb, uintptr_t inst, UINT flags) { return wave_open(h, dev, fmt, cb, inst, flags, 0); }
UINT waveOutPrepareHeader(WAVEDEV *d, WAVEHDR *h, UINT size) { return prepare(h); }
UINT waveOutUnprepareHeader(WAVEDEV *d, WAVEHDR *h, UINT size) { return unprepare(h); }
UINT waveOutWrite(WAVEDEV *d, WAVEHDR *h, UINT size) { return wave_add(d, h); }
UINT waveOutPause(WAVEDEV *d) { return wave_set(d, 0, 0); }
UINT waveOutRestart(WAVEDEV *d) { return wave_set(d, 1, 0); }
UINT waveOutReset(WAVEDEV *d) { return wave_set(d, 1, 1); }
UINT waveOutClose(WAVEDEV *d) { return wave_close(d); }
UINT waveOutSetVolume(WAVEDEV *d, UINT volume) { return 0; }
UINT waveOutGetVolume(WAVEDEV *d, UINT *volume) { *volume = 0xFFFFFFFF; return 0; }

UINT waveInGetNumDevs(void) { return 1; }
UINT waveInGetDevCaps(uintptr_t dev, void *caps, UINT size) { return dev > 0 && dev != (uintptr_t)-1 ? MMSYSERR_BADDEVICEID : dev_caps(caps, size, "Stand-in input (1 kHz tone)", 1); }
UINT waveInOpen(WAVEDEV **h, uintptr_t dev, const WAVEFORMATEX *fmt, uintptr_t cb, uintptr_t inst, UINT flags) { return wave_open(h, dev, fmt, cb, inst, flags, 1); }
UINT waveInPrepareHeader(WAVEDEV *d, WAVEHDR *h, UINT size) { return prepare(h); }
UINT waveInUnprepareHeader(WAVEDEV *d, WAVEHDR *h, UINT size) { return unprepare(h); }
UINT waveInAddBuffer(WAVEDEV *d, WAVEHDR *h, UINT size) { return wave_add(d, h); }
UINT waveInStart(WAVEDEV *d) { return wave_set(d, 1, 0); }
UINT waveInStop(WAVEDEV *d) { return wave_set(d, 0, 0); }
UINT waveInReset(WAVEDEV *d) { return wave_set(d, 0, 1); }
UINT waveInClose(WAVEDEV *d) { return wave_close(d); }
