/* Stand-in for the SDRplay API library (sdrplay_api.dll, the driver service of SDRplay receivers),
 * which no registry serves and which needs the hardware. It offers one receiver, an "RSP1A" with
 * serial STANDIN1, that hears one carrier at 14.025 MHz over a little noise. After sdrplay_api_Init
 * a thread calls the stream callback about 50 times a second with 16-bit I and Q samples, at the
 * sample rate and decimation and around the RF frequency that the caller wrote into the parameter
 * block (read at the caller's field offsets). Only the entry points SDRPlayClient calls are here.
 * Built by stubs/Stubs.csproj (gcc) into stubs/bin/libsdrplay_api.so. */
#include <math.h>
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define CHUNK 1024
#define SIGNAL_HZ 14025000.0

typedef void (*stream_cb)(short *xi, short *xq, void *params, unsigned int n, unsigned int reset, void *ctx);
typedef struct { stream_cb a, b; void *event; } callbacks;
typedef struct { unsigned int first; int gr, rf, fs; unsigned int n; } stream_params;
typedef struct { void *dev, *rxa, *rxb; } device_params;

/* the caller's layout: DevParamsT (64 bytes) and RxChannelParamsT (144 bytes) */
#define FS_HZ(d) (*(double *)((char *)(d) + 8))
#define RF_HZ(r) (*(double *)((char *)(r) + 40))
#define GAIN_MAX(r) (*(float *)((char *)(r) + 28))
#define GAIN_MIN(r) (*(float *)((char *)(r) + 32))
#define DECIMATION(r) (*(unsigned char *)((char *)(r) + 75))

static double dev_block[8];
static double rx_block[18];
static device_params params = { dev_block, rx_block, NULL };
static callbacks cbs;
static void *cb_ctx;
static volatile int running;
static pthread_t worker;
static short xi[CHUNK], xq[CHUNK];

static void *produce(void *arg)
{
	stream_params sp = { 0, 0, 0, 0, CHUNK };
	unsigned seed = 1, reset = 1;
	double phase = 0;
	struct timespec pause = { 0, 20 * 1000 * 1000 };
	(void)arg;
	while (running) {
		int decimation = DECIMATION(rx_block) ? DECIMATION(rx_block) : 1;
		double rate = FS_HZ(dev_block) / decimation;
		double step = rate > 0 ? 2 * M_PI * (SIGNAL_HZ - RF_HZ(rx_block)) / rate : 0;
		for (int i = 0; i < CHUNK; i++) {
			xi[i] = (short)(8000 * cos(phase) + (rand_r(&seed) % 32) - 16);
			xq[i] = (short)(8000 * sin(phase) + (rand_r(&seed) % 32) - 16);
			phase = fmod(phase + step, 2 * M_PI);
		}
		sp.n = CHUNK;
		if (cbs.a && running)
			cbs.a(xi, xq, &sp, CHUNK, reset, cb_ctx);
		sp.first += CHUNK;
		reset = 0;
		nanosleep(&pause, NULL);
	}
	return NULL;
}

int sdrplay_api_Open(void) { return 0; }
int sdrplay_api_Close(void) { return 0; }
int sdrplay_api_LockDeviceApi(void) { return 0; }
int sdrplay_api_UnlockDeviceApi(void) { return 0; }

int sdrplay_api_ApiVersion(float *version)
{
	*version = 3.15f;
	return 0;
}

/* DeviceT: SerNo[64], hwVer, tuner (68), rspDuoMode (72), valid (76), rspDuoSampleFreq (80), handle (88) */
int sdrplay_api_GetDevices(unsigned char *devices, unsigned int *count, unsigned int max)
{
	*count = 0;
	if (max < 1)
		return 0;
	memset(devices, 0, 96);
	strcpy((char *)devices, "STANDIN1");
	devices[64] = 255;
	*(int *)(devices + 68) = 1;
	devices[76] = 1;
	*(void **)(devices + 88) = &params;
	*count = 1;
	return 0;
}

int sdrplay_api_SelectDevice(void *device) { return 0; }
int sdrplay_api_ReleaseDevice(void *device) { return 0; }

int sdrplay_api_GetDeviceParams(void *handle, device_params **out)
{
	GAIN_MAX(rx_block) = 59;
	GAIN_MIN(rx_block) = 20;
	*out = &params;
	return 0;
}

/* the parameter block is read live by the producer */
int sdrplay_api_Update(void *handle, int tuner, unsigned int reason, int reason1) { return 0; }

int sdrplay_api_Init(void *handle, callbacks *fns, void *ctx)
{
	cbs = *fns;
	cb_ctx = ctx;
	if (!running) {
		running = 1;
		pthread_create(&worker, NULL, produce, NULL);
	}
	return 0;
}

int sdrplay_api_Uninit(void *handle)
{
	if (running) {
		running = 0;
		pthread_join(worker, NULL);
	}
	return 0;
}

/* the caller frees the returned string */
char *sdrplay_api_GetErrorString(int err)
{
	return strdup(err == 0 ? "Success" : "Fail");
}
