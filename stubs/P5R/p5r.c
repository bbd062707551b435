/* Stand-in for the game process (p5r.exe). Its code image is an array in its own data, so that it
 * lies in the main module; it starts .NET with nethost/hostfxr and runs the game's managed part
 * (P5R.dll beside it) with the image's address before its own arguments. */
#include <limits.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>
#include <dlfcn.h>
#include <nethost.h>
#include <hostfxr.h>

unsigned char image[0x10000] = {1};

int main(int argc, char **argv)
{
    char fxr[PATH_MAX], app[PATH_MAX], address[32];
    size_t fxr_size = sizeof fxr;
    if (get_hostfxr_path(fxr, &fxr_size, NULL) != 0)
        return fprintf(stderr, "p5r: no .NET runtime found\n"), 1;
    void *lib = dlopen(fxr, RTLD_NOW);
    hostfxr_initialize_for_dotnet_command_line_fn init = (hostfxr_initialize_for_dotnet_command_line_fn)dlsym(lib, "hostfxr_initialize_for_dotnet_command_line");
    hostfxr_run_app_fn run = (hostfxr_run_app_fn)dlsym(lib, "hostfxr_run_app");

    ssize_t n = readlink("/proc/self/exe", app, sizeof app - 16);
    if (n < 0)
        return 1;
    app[n] = 0;
    strcpy(strrchr(app, '/') + 1, "P5R.dll");
    snprintf(address, sizeof address, "%p", (void *)image);

    const char *args[argc + 2];
    args[0] = app;
    args[1] = address;
    for (int i = 1; i < argc; i++)
        args[i + 1] = argv[i];
    hostfxr_handle handle;
    if (init(argc + 1, args, NULL, &handle) != 0)
        return fprintf(stderr, "p5r: could not start %s\n", app), 1;
    return run(handle);
}
