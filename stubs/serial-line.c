/* Stand-in for a serial adapter's modem lines, preloaded by stubs/run: on a pseudo-terminal
   TIOCMGET and TIOCMSET fail with ENOTTY, and Mono's SerialPort.Open() throws when it sets DTR.
   Here they succeed and keep the lines that were set; every other call passes through. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int modem_lines;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET))
    {
        if (request == TIOCMGET)
            *(int *)arg = modem_lines;
        else
            modem_lines = *(int *)arg;
        return 0;
    }
    return result;
}
