/*
 * Stand-in for the Windows system libraries (kernel32, user32, shell32, MSVCRT) that the
 * program calls through DllImport and that do not exist on Linux. Mono maps those library
 * names here with <dllmap> entries in the .config of each assembly that imports them.
 * Each entry does the real work on this machine; only the entries the code calls are here.
 */
#include <ctype.h>
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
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
