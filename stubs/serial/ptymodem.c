/*
 * Stand-in for the modem lines of a real serial port, preloaded into Mono (LD_PRELOAD) when the
 * "COM" port is a pseudo-terminal made by the tracker stand-in. A pty has no modem lines: the
 * ioctls TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC answer ENOTTY there, so Mono's SerialPort.Open
 * fails. Here they answer success on a terminal (TIOCMGET giving 0); every other call passes through.
 *
 * A real port's Close also ends a read that another thread has under way on it, while on Linux a
 * poll() blocked on a closed descriptor goes on waiting and, once the number is reused by the next
 * Open, reads the reply meant for it. So poll() on such a port waits in short slices, and when the
 * port was closed meanwhile it answers POLLNVAL (Mono's Read then fails) and reads nothing.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <poll.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <time.h>
#include <unistd.h>

#define MAX_FD 4096

static volatile unsigned s_serial[MAX_FD];      /* 1 while the descriptor is an open "serial" pty */
static volatile unsigned s_generation[MAX_FD];  /* bumped at each close of such a descriptor */

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int result;

	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	result = real_ioctl(fd, request, arg);
	if (result == -1 && errno == ENOTTY && isatty(fd) &&
	    (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
		if (request == TIOCMGET)
			*(int *)arg = 0;
		if (fd >= 0 && fd < MAX_FD)
			s_serial[fd] = 1;
		return 0;
	}
	return result;
}

int close(int fd)
{
	static int (*real_close)(int);

	if (!real_close)
		real_close = (int (*)(int))dlsym(RTLD_NEXT, "close");
	if (fd >= 0 && fd < MAX_FD && s_serial[fd]) {
		s_serial[fd] = 0;
		__sync_fetch_and_add(&s_generation[fd], 1);
	}
	return real_close(fd);
}

int poll(struct pollfd *fds, nfds_t nfds, int timeout)
{
	static int (*real_poll)(struct pollfd *, nfds_t, int);
	struct timespec start, now;
	unsigned generation;
	int fd, result, slice, waited;

	if (!real_poll)
		real_poll = (int (*)(struct pollfd *, nfds_t, int))dlsym(RTLD_NEXT, "poll");
	fd = nfds == 1 ? fds[0].fd : -1;
	if (fd < 0 || fd >= MAX_FD || !s_serial[fd])
		return real_poll(fds, nfds, timeout);
	generation = s_generation[fd];
	clock_gettime(CLOCK_MONOTONIC, &start);
	for (;;) {
		slice = 100;
		if (timeout >= 0) {
			clock_gettime(CLOCK_MONOTONIC, &now);
			waited = (int)((now.tv_sec - start.tv_sec) * 1000 + (now.tv_nsec - start.tv_nsec) / 1000000);
			if (timeout - waited < slice)
				slice = timeout - waited < 0 ? 0 : timeout - waited;
		}
		result = real_poll(fds, nfds, slice);
		if (s_generation[fd] != generation) {
			fds[0].revents = POLLNVAL;
			return 1;
		}
		if (result != 0 || slice < 100)
			return result;
	}
}
