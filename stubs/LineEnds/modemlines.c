/* Line stand-in (not part of the product): a pty has no modem control lines, so the kernel
 * answers TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC on it with ENOTTY, and SerialPort then fails on
 * RtsEnable/DtrEnable. Preloaded (LD_PRELOAD) into the test host, this keeps the DTR/RTS state per
 * descriptor where the kernel refuses it and reports it back, as a serial port would. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines[4096];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && fd >= 0 && fd < 4096)
    {
        int *bits = (int *)arg;
        switch (request)
        {
        case TIOCMGET: *bits = lines[fd]; return 0;
        case TIOCMSET: lines[fd] = *bits; return 0;
        case TIOCMBIS: lines[fd] |= *bits; return 0;
        case TIOCMBIC: lines[fd] &= ~*bits; return 0;
        }
    }
    return result;
}
