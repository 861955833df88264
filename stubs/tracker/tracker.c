/*
 * Stand-in for the GPS tracker on the serial cable. It owns a pseudo-terminal, links its slave side
 * as COMn in the working directory (Mono's SerialPort opens "COMn" as that path) and answers
 * GPSLog's requests as the device does, computing each reply from its log and the request:
 *   identity (9A)        IMEI, SN and GPRS ID
 *   count (90, op 08)    the number of records in the log
 *   data (90, op 00)     the next batch of records; n = 0 with no records ends the download
 *   clear (90, op 09)    empties the log
 *   MVT600 probe (94)    answered only while the line runs at the rate given with -r (default: any)
 * The log is a text file, one record a line as the device keeps it: the GPRMC fields from time to
 * date, then the state as two hex digits (083015.000,A,2232.5678,N,11356.1234,E,12.5,90,140524,A5).
 *
 * Usage: tracker [-i IMEI] [-s SN] [-g GPRSID] [-r RATE] COMn LOGFILE
 */
#define _XOPEN_SOURCE 600
#define _DEFAULT_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <poll.h>
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>

#define BATCH 5

static char **s_log;
static int s_count;
static const char *s_link;

/* CRC-16/CCITT as Security.Crc16Ccitt computes it: polynomial 0x1021, register starting at 0xFFFF. */
static unsigned crc16(const unsigned char *bytes, int length)
{
	unsigned crc = 0xFFFF;
	int i, bit;

	for (i = 0; i < length; i++) {
		crc ^= (unsigned)bytes[i] << 8;
		for (bit = 0; bit < 8; bit++)
			crc = (crc & 0x8000) ? ((crc << 1) ^ 0x1021) & 0xFFFF : (crc << 1) & 0xFFFF;
	}
	return crc;
}

static void load_log(const char *path)
{
	char line[512];
	FILE *file = fopen(path, "r");

	if (!file) {
		perror(path);
		exit(1);
	}
	while (fgets(line, sizeof line, file)) {
		line[strcspn(line, "\r\n")] = 0;
		if (!line[0])
			continue;
		s_log = realloc(s_log, (s_count + 1) * sizeof *s_log);
		s_log[s_count++] = strdup(line);
	}
	fclose(file);
}

static speed_t speed_of(int rate)
{
	switch (rate) {
	case 9600: return B9600;
	case 19200: return B19200;
	case 38400: return B38400;
	case 57600: return B57600;
	case 115200: return B115200;
	}
	fprintf(stderr, "unsupported rate %d\n", rate);
	exit(2);
}

/* Ends the frame with its CRC and 0D 0A, fills in its length and writes it to the line. */
static void send_frame(int master, unsigned char *frame, int length)
{
	unsigned crc;
	int done = 0, n;

	frame[2] = (unsigned char)((length + 4) >> 8);
	frame[3] = (unsigned char)(length + 4);
	crc = crc16(frame, length);
	frame[length++] = (unsigned char)(crc >> 8);
	frame[length++] = (unsigned char)crc;
	frame[length++] = 0x0D;
	frame[length++] = 0x0A;
	while (done < length) {
		n = write(master, frame + done, length - done);
		if (n < 0 && errno != EINTR && errno != EAGAIN)
			return;
		if (n > 0)
			done += n;
	}
}

/* 16 ASCII bytes: the digits, then padding that is not a digit. */
static void put_digits(unsigned char *to, const char *digits)
{
	memset(to, ' ', 16);
	memcpy(to, digits, strlen(digits) > 16 ? 16 : strlen(digits));
}

/* 7 bytes whose hex digits are the ID's digits, padded with F. */
static void put_id(unsigned char *to, const char *digits)
{
	int i, nibble;

	for (i = 0; i < 14; i++) {
		nibble = i < (int)strlen(digits) ? digits[i] - '0' : 0xF;
		if (i % 2 == 0)
			to[i / 2] = (unsigned char)(nibble << 4);
		else
			to[i / 2] |= (unsigned char)nibble;
	}
}

static void on_signal(int sig)
{
	(void)sig;
	unlink(s_link);
	_exit(0);
}

int main(int argc, char **argv)
{
	const char *imei = "358899050012345", *sn = "2009011501", *id = "12345678";
	int rate = 0, opt, master, slave, length = 0, n, i;
	int cursor = 0, pending = 0, done = 0;
	unsigned char counter = 0, buf[8192], frame[8192];
	struct termios tio;
	char *name;

	while ((opt = getopt(argc, argv, "i:s:g:r:")) != -1) {
		if (opt == 'i') imei = optarg;
		else if (opt == 's') sn = optarg;
		else if (opt == 'g') id = optarg;
		else if (opt == 'r') rate = atoi(optarg);
		else {
			fprintf(stderr, "usage: %s [-i IMEI] [-s SN] [-g GPRSID] [-r RATE] COMn LOGFILE\n", argv[0]);
			return 2;
		}
	}
	if (argc - optind != 2) {
		fprintf(stderr, "usage: %s [-i IMEI] [-s SN] [-g GPRSID] [-r RATE] COMn LOGFILE\n", argv[0]);
		return 2;
	}
	if (rate)
		speed_of(rate);
	s_link = argv[optind];
	load_log(argv[optind + 1]);

	master = posix_openpt(O_RDWR | O_NOCTTY);
	if (master < 0 || grantpt(master) || unlockpt(master) || !(name = ptsname(master))) {
		perror("pty");
		return 1;
	}
	/* The device side holds the slave open itself, so the line outlives each close by GPSLog. */
	slave = open(name, O_RDWR | O_NOCTTY);
	tcgetattr(slave, &tio);
	cfmakeraw(&tio);
	tcsetattr(slave, TCSANOW, &tio);
	unlink(s_link);
	if (symlink(name, s_link)) {
		perror(s_link);
		return 1;
	}
	signal(SIGTERM, on_signal);
	signal(SIGINT, on_signal);
	signal(SIGHUP, on_signal);
	printf("%s -> %s, %d records\n", s_link, name, s_count);
	fflush(stdout);

	for (;;) {
		n = read(master, buf + length, sizeof buf - length);
		if (n <= 0) {
			if (n < 0 && errno != EINTR && errno != EAGAIN && errno != EIO)
				return 1;
			if (n == 0 || errno == EIO)
				usleep(50000);
			continue;
		}
		length += n;
		while (length > 0) {
			int size = 0;

			if (length >= 2 && buf[0] == 0x40 && buf[1] == 0x40) {
				if (length < 4)
					break;
				size = buf[2] << 8 | buf[3];
				if (size < 10 || size > 64) {
					size = 1;
				} else if (length < size) {
					break;
				} else if (crc16(buf, size - 4) != (unsigned)(buf[size - 4] << 8 | buf[size - 3])) {
					size = 1;
				} else if (buf[4] == 0x9A) {
					memcpy(frame, "\x24\x24\x00\x00\x9A", 5);
					put_digits(frame + 5, imei);
					put_digits(frame + 21, sn);
					put_id(frame + 37, id);
					send_frame(master, frame, 44);
				} else if (buf[4] == 0x90 && size == 13) {
					unsigned char op = buf[6];
					int left = 0, flen = 11;

					if (op == 0x08) {
						left = s_count;
					} else if (op == 0x09) {
						s_count = cursor = pending = done = 0;
					} else if (op == 0x00) {
						/* The request echoes the counter of the last batch it got: the same
						 * counter takes the next batch, another one has that batch again. */
						if (done || buf[5] == counter) {
							if (done)
								cursor = pending = done = 0;
							cursor += pending;
							pending = s_count - cursor < BATCH ? s_count - cursor : BATCH;
							counter++;
						}
						left = s_count - cursor;
						for (i = cursor; i < cursor + pending; i++) {
							flen += sprintf((char *)frame + flen, "%s|", s_log[i]);
						}
						/* A finished download starts again from the first record. */
						if (left == 0)
							done = 1;
					} else {
						size = 1;
					}
					if (size != 1) {
						frame[0] = frame[1] = 0x24;
						frame[4] = 0x90;
						frame[5] = counter;
						frame[6] = op;
						frame[7] = (unsigned char)(left >> 24);
						frame[8] = (unsigned char)(left >> 16);
						frame[9] = (unsigned char)(left >> 8);
						frame[10] = (unsigned char)left;
						send_frame(master, frame, flen);
					}
				} else {
					size = 1;
				}
			} else if (length >= 2 && buf[0] == 0xAB && buf[1] == 0xAB) {
				if (length < 9)
					break;
				size = 9;
				if (buf[4] != 0x94 || crc16(buf, 7) != (unsigned)(buf[7] << 8 | buf[8])) {
					size = 1;
				} else {
					tcgetattr(master, &tio);
					if (!rate || cfgetospeed(&tio) == speed_of(rate)) {
						memcpy(frame, "\xAB\xAB\x00\x00\x02\x94\x00\x00", 8);
						send_frame(master, frame, 8);
					}
				}
			} else {
				size = 1;
			}
			memmove(buf, buf + size, length - size);
			length -= size;
		}
	}
}
