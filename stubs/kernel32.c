/* Stands in for the kernel32.dll module loader (LoadLibrary, GetProcAddress, FreeLibrary) over dlopen. */
#include <dlfcn.h>
#include <errno.h>
#include <stdio.h>
#include <string.h>

#define ERROR_MOD_NOT_FOUND 126
#define ERROR_PROC_NOT_FOUND 127

/* As Windows does: ".dll" added to a bare name without extension, a name without a folder
   looked up in the current folder (the wrapper sets it to the exe's folder), then the system's. */
void *LoadLibraryA(const char *name)
{
	char path[4096];
	const char *base = strrchr(name, '/');
	base = base ? base + 1 : name;
	snprintf(path, sizeof path, "%s%s%s", strchr(name, '/') ? "" : "./", name, strchr(base, '.') ? "" : ".dll");
	void *h = dlopen(path, RTLD_NOW | RTLD_LOCAL);
	if (!h && !strchr(name, '/'))
		h = dlopen(path + 2, RTLD_NOW | RTLD_LOCAL);
	if (!h)
		errno = ERROR_MOD_NOT_FOUND;
	return h;
}

void *GetProcAddress(void *module, const char *name)
{
	void *p = dlsym(module, name);
	if (!p)
		errno = ERROR_PROC_NOT_FOUND;
	return p;
}

int FreeLibrary(void *module)
{
	if (dlclose(module) == 0)
		return 1;
	errno = ERROR_MOD_NOT_FOUND;
	return 0;
}
