/*
 * Stand-in for the modem lines (DTR, RTS, CTS, DSR, CD) of the serial ports that the
 * pseudo-terminals of stubs/SerialDevices/start stand in for. A pty refuses the modem-line
 * ioctls (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC) with ENOTTY, and Mono's SerialPort.Open sets
 * DTR and RTS through them, so it cannot open a pty. Preloaded into Mono (LD_PRELOAD), this
 * library answers those ioctls where the terminal refuses them: it keeps the lines the program
 * sets for each descriptor and reports them back, with the device's own lines (CTS, DSR, CD) up,
 * as a device that is switched on. On such a pty, bytes written reach the device at once, so
 * there is nothing waiting to be sent for tcflush to discard: a flush of the output queue
 * (SerialPort.DiscardOutBuffer) leaves alone what the device has not read yet, where the pty would
 * throw away a command the program wrote just before. Every other call, and these on a real
 * serial port, go to the C library unchanged.
 * Built as libmodemlines.so beside GISRecorder2.exe.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>
#include <termios.h>

#define MAX_FD 4096
#define PROGRAM_LINES (TIOCM_DTR | TIOCM_RTS)
#define DEVICE_LINES (TIOCM_CTS | TIOCM_DSR | TIOCM_CD)

static int lines[MAX_FD];
static char answered[MAX_FD];   /* descriptors whose modem lines this library answers for */

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...) = NULL;
    va_list ap;
    void *arg;
    int result, *bits;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (real_ioctl == NULL)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result == 0 || errno != ENOTTY || fd < 0 || fd >= MAX_FD || arg == NULL) {
        if (result == 0 && request == TIOCMGET && fd >= 0 && fd < MAX_FD)
            answered[fd] = 0;
        return result;
    }
    bits = (int *)arg;
    switch (request) {
    case TIOCMGET:
        *bits = (lines[fd] & PROGRAM_LINES) | DEVICE_LINES;
        answered[fd] = 1;
        return 0;
    case TIOCMSET:
        lines[fd] = *bits & PROGRAM_LINES;
        return 0;
    case TIOCMBIS:
        lines[fd] |= *bits & PROGRAM_LINES;
        return 0;
    case TIOCMBIC:
        lines[fd] &= ~(*bits & PROGRAM_LINES);
        return 0;
    }
    return result;
}

int tcflush(int fd, int queue)
{
    static int (*real_tcflush)(int, int) = NULL;

    if (real_tcflush == NULL)
        real_tcflush = (int (*)(int, int))dlsym(RTLD_NEXT, "tcflush");
    if (fd >= 0 && fd < MAX_FD && answered[fd]) {
        if (queue == TCOFLUSH)
            return 0;
        if (queue == TCIOFLUSH)
            queue = TCIFLUSH;
    }
    return real_tcflush(fd, queue);
}
