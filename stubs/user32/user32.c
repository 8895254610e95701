/*
 * Stand-in for the three Windows user32.dll calls that the host's helper programs make
 * (RegisterWindowMessage, FindWindow, SendMessage). Windows itself is the host here, and it
 * does not exist under Mono: this library lets the helper run. Each message name gets its own
 * id (as Windows does, from 0xC000 up, the same name giving the same id), no host window is
 * ever found, and a message sent to no window goes nowhere (the answer is 0).
 * Built as libuser32.so beside the program, where Mono looks for "user32.dll".
 */
#include <string.h>
#include <stdint.h>

#define MAX_NAMES 256
#define NAME_LEN 256
static char names[MAX_NAMES][NAME_LEN];
static unsigned int count = 0;

unsigned int RegisterWindowMessage(const char *name)
{
    unsigned int i;
    if (name == NULL || name[0] == '\0')
        return 0;
    for (i = 0; i < count; i++)
        if (strncmp(names[i], name, NAME_LEN - 1) == 0)
            return 0xC000 + i;
    if (count == MAX_NAMES)
        return 0;
    strncpy(names[count], name, NAME_LEN - 1);
    return 0xC000 + count++;
}

void *FindWindow(const char *class_name, const char *window_name)
{
    (void)class_name;
    (void)window_name;
    return NULL;
}

intptr_t SendMessage(void *window, unsigned int message, intptr_t wparam, intptr_t lparam)
{
    (void)window;
    (void)message;
    (void)wparam;
    (void)lparam;
    return 0;
}
