/*
 * Stand-in for the Windows system libraries (kernel32, user32, shell32, MSVCRT) that the
 * program calls through DllImport and that do not exist on Linux. Mono maps those library
 * names here with <dllmap> entries in the .config of each assembly that imports them.
 * Each entry does the real work on this machine; only the entries the code calls are here.
 */
#include <ctype.h>
#include <dirent.h>
#include <dlfcn.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <sys/wait.h>
#include <unistd.h>

/* ---- profile strings (INI files) ---------------------------------------------------------- */

/* Windows path -> this machine's: backslashes become slashes and each part of the path is
   matched without regard to case, as Windows does; a bare file name lies in the Windows
   directory, which is $WINDIR here (the current directory when that is not set). */
static void win_path(const char *name, char *out, size_t size)
{
	const char *dir = getenv("WINDIR");
	char given[4096], *part, *rest;
	size_t len;
	if (strchr(name, '\\') == NULL && strchr(name, '/') == NULL && dir != NULL && *dir)
		snprintf(given, sizeof given, "%s/%s", dir, name);
	else
		snprintf(given, sizeof given, "%s", name);
	for (part = given; *part; part++)
		if (*part == '\\')
			*part = '/';
	snprintf(out, size, "%s", given[0] == '/' ? "/" : "");
	for (part = strtok_r(given, "/", &rest); part; part = strtok_r(NULL, "/", &rest)) {
		DIR *d;
		struct dirent *entry;
		len = strlen(out);
		snprintf(out + len, size - len, "%s%s", len && out[len - 1] != '/' ? "/" : "", part);
		if (access(out, F_OK) == 0 || (d = opendir(len ? (out[len] = 0, out) : ".")) == NULL)
			continue;
		while ((entry = readdir(d)) != NULL && strcasecmp(entry->d_name, part) != 0)
			;
		snprintf(out + len, size - len, "%s%s", len && out[len - 1] != '/' ? "/" : "",
			entry ? entry->d_name : part);
		closedir(d);
	}
}

static char *trim(char *s)
{
	char *end;
	while (isspace((unsigned char)*s))
		s++;
	end = s + strlen(s);
	while (end > s && isspace((unsigned char)end[-1]))
		*--end = 0;
	return s;
}

static char *read_file(const char *path)
{
	FILE *f = fopen(path, "rb");
	long n;
	char *text;
	if (!f)
		return NULL;
	fseek(f, 0, SEEK_END);
	n = ftell(f);
	fseek(f, 0, SEEK_SET);
	text = malloc(n + 1);
	n = (long)fread(text, 1, n, f);
	text[n] = 0;
	fclose(f);
	return text;
}

/* Appends s and a terminating zero to out if it fits; returns the new length. */
static unsigned put(char *out, unsigned len, unsigned size, const char *s)
{
	size_t n = strlen(s);
	if (len + n + 1 < size) {
		memcpy(out + len, s, n + 1);
		return len + (unsigned)n + 1;
	}
	return len;
}

unsigned GetPrivateProfileString(const char *section, const char *key, const char *def,
	char *out, unsigned size, const char *file)
{
	char path[4096], *text, *line, *next;
	int in_section = 0;
	unsigned len = 0;
	if (size == 0)
		return 0;
	out[0] = 0;
	win_path(file ? file : "win.ini", path, sizeof path);
	text = read_file(path);
	for (line = text; line && *line; line = next) {
		char *s, *eq;
		next = strchr(line, '\n');
		if (next)
			*next++ = 0;
		s = trim(line);
		if (*s == '[') {
			char *close = strchr(s, ']');
			if (close)
				*close = 0;
			if (section == NULL)
				len = put(out, len, size, trim(s + 1));
			in_section = section && strcasecmp(trim(s + 1), section) == 0;
			continue;
		}
		if (!in_section || *s == ';' || (eq = strchr(s, '=')) == NULL)
			continue;
		*eq = 0;
		if (key == NULL) {
			len = put(out, len, size, trim(s));
		} else if (strcasecmp(trim(s), key) == 0) {
			snprintf(out, size, "%s", trim(eq + 1));
			free(text);
			return (unsigned)strlen(out);
		}
	}
	free(text);
	if (section == NULL || key == NULL) {
		/* list of names, each zero-terminated, ended by a second zero */
		out[len < size ? len : size - 1] = 0;
		return len;
	}
	snprintf(out, size, "%s", def ? def : "");
	return (unsigned)strlen(out);
}

unsigned GetPrivateProfileStringA(const char *section, const char *key, const char *def,
	char *out, unsigned size, const char *file)
{
	return GetPrivateProfileString(section, key, def, out, size, file);
}

/* Sets key=value in section (a NULL value removes the key, a NULL key the section);
   the file and the section are created when missing. All empty arguments only flush. */
int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
	char path[4096], *text, *line, *next;
	FILE *f;
	int in_section = 0, done = 0;
	if (file == NULL || *file == 0 || section == NULL || *section == 0)
		return 1;
	win_path(file, path, sizeof path);
	text = read_file(path);
	f = fopen(path, "wb");
	if (!f) {
		free(text);
		return 0;
	}
	for (line = text; line && *line; line = next) {
		char copy[4096], *s, *eq;
		next = strchr(line, '\n');
		if (next)
			*next++ = 0;
		snprintf(copy, sizeof copy, "%s", line);
		s = trim(copy);
		if (*s == '[') {
			char *close = strchr(s, ']');
			if (in_section && !done && key && value) {
				fprintf(f, "%s=%s\n", key, value);
				done = 1;
			}
			if (close)
				*close = 0;
			in_section = strcasecmp(trim(s + 1), section) == 0;
			if (in_section && key == NULL)
				continue;
		} else if (in_section) {
			if (key == NULL)
				continue;
			eq = strchr(s, '=');
			if (eq && *s != ';') {
				*eq = 0;
				if (strcasecmp(trim(s), key) == 0) {
					if (value && !done)
						fprintf(f, "%s=%s\n", key, value);
					done = 1;
					continue;
				}
			}
		}
		fprintf(f, "%s\n", line);
	}
	if (key && value && !done) {
		if (!in_section)
			fprintf(f, "[%s]\n", section);
		fprintf(f, "%s=%s\n", key, value);
	}
	fclose(f);
	free(text);
	return 1;
}

int WritePrivateProfileStringA(const char *section, const char *key, const char *value, const char *file)
{
	return WritePrivateProfileString(section, key, value, file);
}

/* ---- long and short path names (kernel32) ----------------------------------------------- */

/* This machine has no 8.3 short names, so the long and the short name of an existing path are
   both the path as it lies on disk (found as win_path finds it). As on Windows: 0 when the path
   does not exist, the size needed (with the zero) when the buffer is too small, else the length. */
static unsigned path_name(const char *name, char *out, unsigned size)
{
	char path[4096];
	unsigned len;
	if (name == NULL)
		return 0;
	win_path(name, path, sizeof path);
	if (access(path, F_OK) != 0)
		return 0;
	len = (unsigned)strlen(path);
	if (out == NULL || len + 1 > size)
		return len + 1;
	memcpy(out, path, len + 1);
	return len;
}

unsigned GetLongPathName(const char *shortPath, char *longPath, unsigned size)
{
	return path_name(shortPath, longPath, size);
}

unsigned GetShortPathName(const char *longPath, char *shortPath, unsigned size)
{
	return path_name(longPath, shortPath, size);
}

/* ---- named file mappings (kernel32) ------------------------------------------------------ */

/* A named mapping backed by the page file is a POSIX shared memory object of that name, seen by
   every process. Each open handle holds a shared lock on it; a handle is an index into the table
   below (plus one). As on Windows the mapping lasts while any handle to it is open: the last
   CloseHandle removes it, and an object left behind by a process that ended without closing is
   found unlocked and removed when it is next opened. */
#define MAX_HANDLES 64
#define MAX_VIEWS 64
static struct { int fd; char name[256]; } handles[MAX_HANDLES];
static struct { void *address; size_t length; } views[MAX_VIEWS];

static void shm_name(const char *name, char *out, size_t size)
{
	char *c;
	snprintf(out, size, "/%s", name);
	for (c = out + 1; *c; c++)
		if (*c == '/' || *c == '\\')
			*c = '_';
}

static void *new_handle(int fd, const char *name)
{
	int i;
	for (i = 0; i < MAX_HANDLES; i++)
		if (handles[i].fd == 0) {
			flock(fd, LOCK_SH);
			handles[i].fd = fd + 1;
			snprintf(handles[i].name, sizeof handles[i].name, "%s", name);
			return (void *)(intptr_t)(i + 1);
		}
	close(fd);
	return NULL;
}

static int handle_fd(void *handle)
{
	intptr_t i = (intptr_t)handle - 1;
	return i >= 0 && i < MAX_HANDLES ? handles[i].fd - 1 : -1;
}

/* Only mappings of the page file (file handle -1) with a name are made here. */
void *CreateFileMapping(void *file, void *attributes, unsigned protect, unsigned sizeHigh,
	unsigned sizeLow, const char *name)
{
	char shm[256];
	struct stat st;
	int fd;
	if ((intptr_t)file != -1 || name == NULL)
		return NULL;
	shm_name(name, shm, sizeof shm);
	fd = shm_open(shm, O_RDWR | O_CREAT, 0600);
	if (fd < 0)
		return NULL;
	if (fstat(fd, &st) == 0 && (uint64_t)st.st_size < ((uint64_t)sizeHigh << 32 | sizeLow)
		&& ftruncate(fd, (off_t)((uint64_t)sizeHigh << 32 | sizeLow)) != 0) {
		close(fd);
		return NULL;
	}
	return new_handle(fd, shm);
}

void *OpenFileMapping(unsigned access, int inherit, const char *name)
{
	char shm[256];
	int fd;
	if (name == NULL)
		return NULL;
	shm_name(name, shm, sizeof shm);
	fd = shm_open(shm, O_RDWR, 0);
	if (fd < 0)
		return NULL;
	if (flock(fd, LOCK_EX | LOCK_NB) == 0) {
		/* no handle holds it: left behind, so it no longer exists */
		shm_unlink(shm);
		close(fd);
		return NULL;
	}
	return new_handle(fd, shm);
}

/* access: FILE_MAP_WRITE 2, FILE_MAP_READ 4; 0 bytes maps to the end of the mapping. */
void *MapViewOfFile(void *mapping, unsigned access, unsigned offsetHigh, unsigned offsetLow,
	unsigned bytes)
{
	int fd = handle_fd(mapping), i;
	off_t offset = (off_t)((uint64_t)offsetHigh << 32 | offsetLow);
	struct stat st;
	size_t length = bytes;
	void *address;
	if (fd < 0 || fstat(fd, &st) != 0 || offset >= st.st_size)
		return NULL;
	if (length == 0)
		length = (size_t)(st.st_size - offset);
	for (i = 0; i < MAX_VIEWS && views[i].address; i++)
		;
	if (i == MAX_VIEWS)
		return NULL;
	address = mmap(NULL, length, access & 2 ? PROT_READ | PROT_WRITE : PROT_READ, MAP_SHARED, fd, offset);
	if (address == MAP_FAILED)
		return NULL;
	views[i].address = address;
	views[i].length = length;
	return address;
}

int UnmapViewOfFile(void *address)
{
	int i;
	for (i = 0; i < MAX_VIEWS; i++)
		if (address != NULL && views[i].address == address) {
			munmap(address, views[i].length);
			views[i].address = NULL;
			return 1;
		}
	return 0;
}

int CloseHandle(void *handle)
{
	int fd = handle_fd(handle), last;
	intptr_t i = (intptr_t)handle - 1;
	if (fd < 0)
		return 0;
	close(fd);
	handles[i].fd = 0;
	/* the last handle gone: the mapping goes too */
	fd = shm_open(handles[i].name, O_RDWR, 0);
	if (fd >= 0) {
		last = flock(fd, LOCK_EX | LOCK_NB) == 0;
		if (last)
			shm_unlink(handles[i].name);
		close(fd);
	}
	return 1;
}

/* ---- windows (user32) -------------------------------------------------------------------- */

/* A window handle is the X11 window id that Mono's Windows Forms gives a form. The X library
   is loaded when first needed, so this library builds and loads without it. A handle that is
   no window (Mono gives 0 as another process's main window) makes the calls fail, as on Windows. */
typedef struct {
	void *(*open)(const char *);
	int (*close)(void *);
	void *(*setError)(int (*)(void *, void *));
	unsigned long (*atom)(void *, const char *, int);
	int (*property)(void *, unsigned long, unsigned long, long, long, int, unsigned long,
		unsigned long *, int *, unsigned long *, unsigned long *, unsigned char **);
	int (*free)(void *);
	int (*mapRaised)(void *, unsigned long);
	int (*raise)(void *, unsigned long);
	int (*focus)(void *, unsigned long, int, unsigned long);
	int (*sync)(void *, int);
} x11_api;

static x11_api x11;
static int x11_failed;

static int x11_error(void *display, void *event)
{
	x11_failed = 1;
	return 0;
}

/* Opens the display with X errors caught; NULL when there is no window, X library or display. */
static void *x11_begin(unsigned long window, void **oldHandler)
{
	static void *lib;
	void *display;
	if (window == 0)
		return NULL;
	if (lib == NULL) {
		if ((lib = dlopen("libX11.so.6", RTLD_NOW)) == NULL)
			return NULL;
		x11.open = dlsym(lib, "XOpenDisplay");
		x11.close = dlsym(lib, "XCloseDisplay");
		x11.setError = dlsym(lib, "XSetErrorHandler");
		x11.atom = dlsym(lib, "XInternAtom");
		x11.property = dlsym(lib, "XGetWindowProperty");
		x11.free = dlsym(lib, "XFree");
		x11.mapRaised = dlsym(lib, "XMapRaised");
		x11.raise = dlsym(lib, "XRaiseWindow");
		x11.focus = dlsym(lib, "XSetInputFocus");
		x11.sync = dlsym(lib, "XSync");
	}
	if ((display = x11.open(NULL)) == NULL)
		return NULL;
	x11_failed = 0;
	*oldHandler = x11.setError(x11_error);
	return display;
}

static int x11_end(void *display, void *oldHandler)
{
	int ok;
	x11.sync(display, 0);
	ok = !x11_failed;
	x11.setError(oldHandler);
	x11.close(display);
	return ok;
}

/* Minimized: the window manager's WM_STATE says IconicState (3). */
int IsIconic(void *window)
{
	void *old, *display = x11_begin((unsigned long)window, &old);
	unsigned long type, count, after;
	unsigned char *data = NULL;
	int format, iconic = 0;
	unsigned long wmState;
	if (display == NULL)
		return 0;
	wmState = x11.atom(display, "WM_STATE", 0);
	if (x11.property(display, (unsigned long)window, wmState, 0, 2, 0, wmState, &type, &format,
			&count, &after, &data) == 0 && data != NULL) {
		iconic = count > 0 && format == 32 && *(long *)data == 3;
		x11.free(data);
	}
	return x11_end(display, old) && iconic;
}

/* Only the command the code gives, SW_RESTORE (9): the window is mapped again and raised. */
int ShowWindowAsync(void *window, int command)
{
	void *old, *display = x11_begin((unsigned long)window, &old);
	if (display == NULL)
		return 0;
	if (command == 9)
		x11.mapRaised(display, (unsigned long)window);
	return x11_end(display, old) && command == 9;
}

int SetForegroundWindow(void *window)
{
	void *old, *display = x11_begin((unsigned long)window, &old);
	if (display == NULL)
		return 0;
	x11.raise(display, (unsigned long)window);
	x11.focus(display, (unsigned long)window, 2 /* RevertToParent */, 0 /* CurrentTime */);
	return x11_end(display, old);
}

/* ---- opening documents (shell32) --------------------------------------------------------- */

/* "open" hands the document or address (a file, a mailto: link) to xdg-open, which opens it
   with this desktop's program for it. Returns above 32 on success, else a Windows error code:
   2 file not found, 31 no program for it. */
int ShellExecute(int window, const char *operation, const char *file, const char *parameters,
	const char *directory, int show)
{
	pid_t pid;
	int status;
	if (file == NULL || (operation != NULL && *operation && strcmp(operation, "open") != 0))
		return 31;
	pid = fork();
	if (pid == 0) {
		if (directory != NULL && *directory && chdir(directory) != 0)
			_exit(2);
		execlp("xdg-open", "xdg-open", file, (char *)NULL);
		_exit(3);
	}
	if (pid < 0 || waitpid(pid, &status, 0) != pid || !WIFEXITED(status))
		return 31;
	switch (WEXITSTATUS(status)) {
	case 0: return 42;
	case 2: return 2;
	default: return 31;
	}
}

int ShellExecuteA(int window, const char *operation, const char *file, const char *parameters,
	const char *directory, int show)
{
	return ShellExecute(window, operation, file, parameters, directory, show);
}

/* ---- memory handles, system messages (kernel32); time (MSVCRT) ----------------------------- */

#include <time.h>

/* Memory handed out as fixed blocks (the recorder database's stand-in gives each block's
   address, below 2^31, as its handle): as for GMEM_FIXED memory on Windows, the handle is the
   address, and unlocking leaves nothing locked. */
int GlobalLock(int handle)
{
	return handle;
}

int GlobalUnlock(int handle)
{
	return 0;
}

/* The system's text for an error code (FORMAT_MESSAGE_FROM_SYSTEM; inserts are not filled in).
   With FORMAT_MESSAGE_ALLOCATE_BUFFER, buffer receives a new block holding the text, freed by
   the caller (Mono frees the string it marshals back); else the text goes into buffer, at most
   size characters. Returns the text's length, 0 on failure. */
#define FORMAT_MESSAGE_ALLOCATE_BUFFER 0x100
#define FORMAT_MESSAGE_FROM_SYSTEM 0x1000
unsigned FormatMessage(unsigned flags, const void *source, unsigned messageId, unsigned languageId,
	char *buffer, unsigned size, void *arguments)
{
	const char *text;
	char *copy;
	if (!(flags & FORMAT_MESSAGE_FROM_SYSTEM) || buffer == NULL)
		return 0;
	text = strerror((int)messageId);
	if (flags & FORMAT_MESSAGE_ALLOCATE_BUFFER) {
		if ((copy = strdup(text)) == NULL)
			return 0;
		*(char **)buffer = copy;
		return (unsigned)strlen(copy);
	}
	if (size == 0)
		return 0;
	snprintf(buffer, size, "%s", text);
	return (unsigned)strlen(buffer);
}

/* MSVCRT's time and localtime with the 32-bit time_t of the code's imports (glibc's is 64-bit);
   the .config maps the names time and localtime to these. localtime gives the C library's
   struct tm, whose first nine fields are MSVCRT's. */
int msvcrt_time(int32_t *t)
{
	int32_t now = (int32_t)time(NULL);
	if (t != NULL)
		*t = now;
	return now;
}

struct tm *msvcrt_localtime(const int32_t *t)
{
	time_t value = *t;
	return localtime(&value);
}
