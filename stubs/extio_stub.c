/* Stand-in for an ExtIO receiver plug-in DLL (the Windows driver of an SDR that ExtIO hosts load
 * with LoadLibrary), which cannot be had here. It is a plain receiver that hears one carrier at
 * 14.025 MHz over a little noise: after StartHW it calls the host's callback about 20 times a
 * second with 2048 IQ samples (16-bit, interleaved I/Q) at 192 kHz, mixed down by the LO that the
 * host set with StartHW/SetHWLO. Built by stubs/Stubs.csproj (gcc) into stubs/bin/extio_stub.so. */
#include <math.h>
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define SAMPLES 2048
#define RATE_HZ 192000
#define SIGNAL_HZ 14025000.0

typedef void (*extio_callback)(int count, int status, float iqoffs, void *data);

static extio_callback callback;
static volatile int lo_hz;
static volatile int running;
static pthread_t worker;
static short samples[2 * SAMPLES];

static void *produce(void *arg)
{
	unsigned seed = 1;
	double phase = 0;
	struct timespec pause = { 0, 50 * 1000 * 1000 };
	(void)arg;
	while (running) {
		double step = 2 * M_PI * (SIGNAL_HZ - lo_hz) / RATE_HZ;
		for (int i = 0; i < SAMPLES; i++) {
			samples[2 * i] = (short)(16000 * cos(phase) + (rand_r(&seed) % 64) - 32);
			samples[2 * i + 1] = (short)(16000 * sin(phase) + (rand_r(&seed) % 64) - 32);
			phase = fmod(phase + step, 2 * M_PI);
		}
		if (callback && running)
			callback(SAMPLES, 0, 0.0f, samples);
		nanosleep(&pause, NULL);
	}
	return NULL;
}

int InitHW(char *name, char *model, int *type)
{
	strcpy(name, "ExtIO stand-in");
	strcpy(model, "test receiver");
	*type = 3; /* 16-bit integer samples */
	return 1;
}

int OpenHW(void) { return 1; }

int StartHW(int freq)
{
	lo_hz = freq;
	if (!running) {
		running = 1;
		pthread_create(&worker, NULL, produce, NULL);
	}
	return SAMPLES;
}

void StopHW(void)
{
	if (running) {
		running = 0;
		pthread_join(worker, NULL);
	}
}

void CloseHW(void) { StopHW(); }

void SetCallback(extio_callback cb) { callback = cb; }

int SetHWLO(int freq)
{
	lo_hz = freq;
	return 0;
}

int GetHWLO(void) { return lo_hz; }

int GetHWSR(void) { return RATE_HZ; }

int GetStatus(void) { return 0; }
