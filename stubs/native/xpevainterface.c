/*
 * Stand-in for the diagnosis engine's interface library (.\XpEvaInterface.dll), which cannot be
 * had here. Part 006 (XpEva.cs) imports it; Mono maps it here with a <dllmap> in
 * TeflAgent.exe.config. It takes the calls in the order the agent's Session makes them and
 * evaluates what the agent prepared for a session: the COMTRADE (1997, ASCII) recordings of the
 * line's two ends and PSD.INI, found through [Psd] IniFileName of DIAGNOSE.INI in the session
 * folder. From the phase currents that rise it finds the fault type, the fault's begin and end
 * and its peak current; the fault distance comes from both ends' fundamental phasors and the line
 * sections by the two-ended method. The result goes to <program folder>/Output/Xp<session>.ini,
 * where the agent's ResultManager reads it (format: README.md). A call that fails returns non-zero
 * after a program message (type 1) has been handed to the callback, which fetches it with
 * GetData. Structures are laid out as XpEva.cs declares them (Pack=1). The engine's other files
 * the agent copies (DiaFilt.bin, DiaPrMsg.txt, DiaSign.txt, XpEva.dll, SicaroTextPool.txt) are
 * not read; the texts are English whatever language XpInit is given.
 */
#define _GNU_SOURCE
#include <complex.h>
#include <locale.h>
#include <math.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <time.h>

/* return codes: 0 = done */
#define XP_ERR_SEQUENCE 1 /* called out of order */
#define XP_ERR_INPUT 2    /* a recording that cannot be read */
#define XP_ERR_DIAGNOSIS 3
#define XP_ERR_OUTPUT 4

#define XP_MESSAGE_TYPE_PROGRAM 1
#define XP_MESSAGE_LEVEL_BASIC 1

#pragma pack(push, 1)
typedef struct { int32_t sec, min, hour, mday, mon, year, wday, yday, isdst; } XPTM;
typedef struct { const char *uid; XPTM time; int32_t msec, file_type; const char *path, *substation; } XPDATASET;
typedef struct {
	int32_t type, level; char computer[32], application[32]; int32_t application_id;
	char operation[32]; int32_t operation_id; char domain[32]; int32_t domain_id;
	char location[64], context[256]; int32_t id; char text[256], details[256];
} XPMESSAGE;
typedef struct { int32_t test_mode, debug_level; uint32_t message_filter; const char *language; } XPOPTIONS;
#pragma pack(pop)

/* signals of a line end: currents iL1-iL3, then voltages uL1-uL3, as PSD.INI names them */
static const char *signal_names[6] = { "iL1", "iL2", "iL3", "uL1", "uL2", "uL3" };

typedef struct {
	char file[256], device[64], substation[64], feeder[96];
	int nch, ns;            /* analog channels, samples */
	double freq, rate;      /* line frequency, sample rate (Hz) */
	double *v;              /* ns x nch values, scaled by the configuration's a, b and ratio */
	char unit[64][8];
	struct tm start; long start_usec;
	double t0;              /* first sample, s since 1970 */
	double *sig[6];         /* the signals in kA and kV */
} RECORD;

typedef struct {
	char type[16], type_text[64], line[64], from[64], section[64], reference[96];
	double initial, final, peak_ka, distance, tolerance, length, resistance;
} RESULT;

static void (*callback)(void);
static XPMESSAGE queue[8];
static int queued;
static char computer[32], folder[4096];
static uint32_t message_filter;
static int initialized, started, diagnosed;
static long long session;
static RECORD records[2];
static int nrecords;
static RESULT result;

/* ---- messages ----------------------------------------------------------------------------- */

/* Queues a program message and tells the caller, who fetches it with GetData; returns code. */
static int fail(int code, const char *operation, const char *details, const char *format, ...)
{
	XPMESSAGE *m;
	va_list args;
	if (!(message_filter & XP_MESSAGE_TYPE_PROGRAM) || queued == (int)(sizeof queue / sizeof queue[0]))
		return code;
	m = &queue[queued++];
	memset(m, 0, sizeof *m);
	m->type = XP_MESSAGE_TYPE_PROGRAM;
	m->level = XP_MESSAGE_LEVEL_BASIC;
	m->id = code;
	snprintf(m->computer, sizeof m->computer, "%s", computer);
	snprintf(m->application, sizeof m->application, "XpEvaInterface");
	snprintf(m->operation, sizeof m->operation, "%s", operation);
	snprintf(m->details, sizeof m->details, "%s", details ? details : "");
	va_start(args, format);
	vsnprintf(m->text, sizeof m->text, format, args);
	va_end(args);
	if (callback)
		callback();
	return code;
}

void SetCallBackPointer(void (*function)(void))
{
	callback = function;
}

int GetData(XPMESSAGE *message)
{
	if (queued == 0)
		return 0;
	*message = queue[0];
	memmove(queue, queue + 1, --queued * sizeof queue[0]);
	return 1;
}

/* ---- files -------------------------------------------------------------------------------- */

/* a path the agent gives (with backslashes) as this machine's */
static void local_path(const char *given, char *out, size_t size)
{
	char *p;
	snprintf(out, size, "%s", given);
	for (p = out; *p; p++)
		if (*p == '\\')
			*p = '/';
}

static const char *base_name(const char *path)
{
	const char *slash = strrchr(path, '/');
	return slash ? slash + 1 : path;
}

static char *read_file(const char *path)
{
	FILE *f = fopen(path, "rb");
	char *text;
	long size;
	if (f == NULL)
		return NULL;
	fseek(f, 0, SEEK_END);
	size = ftell(f);
	rewind(f);
	text = malloc(size + 1);
	if (text)
		text[fread(text, 1, size, f)] = 0;
	fclose(f);
	return text;
}

/* the value of key in [section] of an INI text, trimmed; "" when missing */
static const char *ini(const char *text, const char *section, const char *key)
{
	static char value[256];
	size_t sl = strlen(section), kl = strlen(key);
	int inside = 0;
	const char *line = text;
	value[0] = 0;
	while (line && *line) {
		const char *end = strchr(line, '\n'), *p = line;
		size_t len = end ? (size_t)(end - line) : strlen(line);
		while (*p == ' ' || *p == '\t')
			p++;
		if (*p == '[')
			inside = strncasecmp(p + 1, section, sl) == 0 && p[1 + sl] == ']';
		else if (inside && strncasecmp(p, key, kl) == 0 && p[kl] == '=') {
			size_t n = len - (p + kl + 1 - line);
			if (n >= sizeof value)
				n = sizeof value - 1;
			memcpy(value, p + kl + 1, n);
			value[n] = 0;
			while (n > 0 && (value[n - 1] == '\r' || value[n - 1] == ' '))
				value[--n] = 0;
			return value;
		}
		line = end ? end + 1 : NULL;
	}
	return value;
}

/* splits a COMTRADE line at its commas, in place; gives the number of fields */
static int split(char *line, char **fields, int max)
{
	int n = 0;
	line[strcspn(line, "\r\n")] = 0;
	while (n < max) {
		fields[n++] = line;
		line = strchr(line, ',');
		if (line == NULL)
			break;
		*line++ = 0;
	}
	return n;
}

/* ---- COMTRADE ----------------------------------------------------------------------------- */

static void free_record(RECORD *r)
{
	int s;
	free(r->v);
	for (s = 0; s < 6; s++)
		free(r->sig[s]);
	memset(r, 0, sizeof *r);
}

/* Reads the configuration (.cfg beside the .dat) and the ASCII data of one recording. */
static int read_comtrade(RECORD *r, const char *dat_path)
{
	static const char *op = "XpLoadInputData";
	char cfg_path[4096], line[4096], *f[256];
	double a[64], b[64], ratio[64];
	int digital, i, n, rates, last = 0, row;
	FILE *cfg, *dat;
	snprintf(r->file, sizeof r->file, "%.255s", base_name(dat_path));
	snprintf(cfg_path, sizeof cfg_path, "%s", dat_path);
	if ((n = strlen(cfg_path)) < 4)
		return fail(XP_ERR_INPUT, op, dat_path, "%s: not a COMTRADE data file", r->file);
	memcpy(cfg_path + n - 3, cfg_path[n - 3] == 'd' ? "cfg" : "CFG", 3);
	if ((cfg = fopen(cfg_path, "r")) == NULL)
		return fail(XP_ERR_INPUT, op, cfg_path, "%s not found", base_name(cfg_path));
#define CFG_LINE(min) (fgets(line, sizeof line, cfg) && split(line, f, 256) >= (min))
	if (!CFG_LINE(2))
		goto garbled;
	snprintf(r->device, sizeof r->device, "%s", f[0]);
	if (!CFG_LINE(3) || (r->nch = atoi(f[1])) < 1 || r->nch > 64)
		goto garbled;
	digital = atoi(f[2]);
	for (i = 0; i < r->nch; i++) {
		if (!CFG_LINE(13))
			goto garbled;
		snprintf(r->unit[i], sizeof r->unit[i], "%s", f[4]);
		a[i] = strtod(f[5], NULL);
		b[i] = strtod(f[6], NULL);
		ratio[i] = (f[12][0] == 'S' || f[12][0] == 's') && strtod(f[11], NULL) != 0 ?
			strtod(f[10], NULL) / strtod(f[11], NULL) : 1;
	}
	for (i = 0; i < digital; i++)
		if (!CFG_LINE(1))
			goto garbled;
	if (!CFG_LINE(1) || (r->freq = strtod(f[0], NULL)) <= 0 || !CFG_LINE(1) || (rates = atoi(f[0])) < 1)
		goto garbled;
	for (i = 0; i < rates; i++) {
		if (!CFG_LINE(2))
			goto garbled;
		if (i == 0)
			r->rate = strtod(f[0], NULL);
		last = atoi(f[1]);
	}
	if (r->rate <= 0 || !CFG_LINE(2)
		|| sscanf(f[0], "%d/%d/%d", &r->start.tm_mday, &r->start.tm_mon, &r->start.tm_year) != 3
		|| sscanf(f[1], "%d:%d:%d.%ld", &r->start.tm_hour, &r->start.tm_min, &r->start.tm_sec,
			&r->start_usec) != 4
		|| !CFG_LINE(1) || !CFG_LINE(1))
		goto garbled;
	if (strcasecmp(f[0], "ASCII") != 0) {
		fclose(cfg);
		return fail(XP_ERR_INPUT, op, cfg_path, "%s: only ASCII data is read", base_name(cfg_path));
	}
#undef CFG_LINE
	fclose(cfg);
	r->start.tm_mon -= 1;
	r->start.tm_year -= 1900;
	r->t0 = (double)timegm(&r->start) + r->start_usec / 1e6;

	if ((dat = fopen(dat_path, "r")) == NULL)
		return fail(XP_ERR_INPUT, op, dat_path, "%s not found", r->file);
	r->v = malloc(sizeof(double) * r->nch * (last > 0 ? last : 1));
	for (row = 0; fgets(line, sizeof line, dat); row++) {
		n = split(line, f, 256);
		if (n == 1 && f[0][0] == 0)
			break;
		if (n != 2 + r->nch + digital || row >= last) {
			fclose(dat);
			return fail(XP_ERR_INPUT, op, dat_path, row < last || n != 2 + r->nch + digital ?
				"%s: sample %d holds %d values, %d expected" :
				"%s: more than the %d samples its configuration names", r->file,
				n != 2 + r->nch + digital ? row + 1 : last, n - 2, r->nch + digital);
		}
		for (i = 0; i < r->nch; i++)
			r->v[row * r->nch + i] = (a[i] * strtod(f[2 + i], NULL) + b[i]) * ratio[i];
	}
	fclose(dat);
	if (row != last)
		return fail(XP_ERR_INPUT, op, dat_path, "%s: %d samples, its configuration names %d",
			r->file, row, last);
	r->ns = row;
	return 0;
garbled:
	fclose(cfg);
	return fail(XP_ERR_INPUT, op, cfg_path, "%s: not a COMTRADE configuration", base_name(cfg_path));
}

/* ---- the diagnosis ------------------------------------------------------------------------ */

/* RMS over the cycle of n samples that ends at sample k */
static double cycle_rms(const double *x, int k, int n)
{
	double sum = 0;
	int i;
	for (i = k - n + 1; i <= k; i++)
		sum += x[i] * x[i];
	return sqrt(sum / n);
}

/* The fault on a record: the first and last sample where a faulted phase current departs from
   its pre-fault cycle (repeated) by a fifth of the largest departure (superimposed current). */
static void fault_span(const RECORD *r, int n, const int faulted[3], int *first, int *last)
{
	double largest = 0, d;
	int p, k;
	*first = *last = -1;
	for (p = 0; p < 3; p++)
		for (k = n; faulted[p] && k < r->ns; k++)
			if ((d = fabs(r->sig[p][k] - r->sig[p][k % n])) > largest)
				largest = d;
	for (k = n; k < r->ns; k++)
		for (p = 0; p < 3; p++)
			if (faulted[p] && fabs(r->sig[p][k] - r->sig[p][k % n]) >= largest / 5) {
				if (*first < 0)
					*first = k;
				*last = k;
			}
}

/* fundamental phasor (RMS) of a cycle from sample first, its angle referred to time zero */
static double complex phasor(const RECORD *r, const double *x, int first, int n, double t_zero)
{
	double complex sum = 0;
	double w = 2 * M_PI * r->freq;
	int k;
	for (k = first; k < first + n; k++)
		sum += x[k] * cexp(-I * w * (r->t0 - t_zero + k / r->rate));
	return sum * sqrt(2) / n;
}

typedef struct { char name[64], node1[96], node2[96]; double length; double complex z1, z0; } SECTION;

static int diagnose(void)
{
	static const char *op = "XpRunDiagnostic";
	const double complex a = cexp(I * 2 * M_PI / 3);
	char path[4200], *psd, *diagnose_ini, name[64], line[64];
	SECTION sec[32];
	RECORD *end[2] = { NULL, NULL };
	double complex U[2][3], J[2][3], U1[2], I1[2], I0[2], sum_a, sum_b, num, den, drop, vf, jf;
	double pre[3], rise[3], largest = 0, w, range, x, dev, best = -1, start = 0;
	int faulted[3], nfaulted = 0, ground = 0, nsec = 0, n, i, k, p, e, s, span[2][2], at = 0;

	/* PSD.INI, as DIAGNOSE.INI in the session folder names it */
	snprintf(path, sizeof path, "%s/DIAGNOSE.INI", folder);
	if ((diagnose_ini = read_file(path)) == NULL)
		return fail(XP_ERR_DIAGNOSIS, op, path, "DIAGNOSE.INI not found");
	local_path(ini(diagnose_ini, "Psd", "IniFileName"), path, sizeof path);
	free(diagnose_ini);
	if ((psd = read_file(path)) == NULL)
		return fail(XP_ERR_DIAGNOSIS, op, path, "%s not found", path[0] ? base_name(path) : "PSD.INI");

	/* the line's sections, from end 1 (Node1 of the first) to end 2 (Node2 of the last) */
	snprintf(line, sizeof line, "%s", ini(psd, "Line1", "Name"));
	w = 2 * M_PI * strtod(ini(psd, "Network1", "NominalFrequency"), NULL);
	result.length = 0;
	n = atoi(ini(psd, "General", "NumberOfLineSections"));
	for (i = 1; i <= n && nsec < 32; i++) {
		snprintf(name, sizeof name, "LineSection%d", i);
		if (strcmp(ini(psd, name, "Line"), line) != 0)
			continue;
		snprintf(sec[nsec].name, sizeof sec[nsec].name, "%s", ini(psd, name, "Name"));
		snprintf(sec[nsec].node1, sizeof sec[nsec].node1, "%s", ini(psd, name, "Node1"));
		snprintf(sec[nsec].node2, sizeof sec[nsec].node2, "%s", ini(psd, name, "Node2"));
		sec[nsec].length = strtod(ini(psd, name, "Length"), NULL);
		sec[nsec].z1 = strtod(ini(psd, name, "r1"), NULL) + I * w * strtod(ini(psd, name, "l1"), NULL);
		sec[nsec].z0 = strtod(ini(psd, name, "r0"), NULL) + I * w * strtod(ini(psd, name, "l0"), NULL);
		result.length += sec[nsec++].length;
	}
	range = strtod(ini(psd, "Feeder1", "FaultLocationRange"), NULL);
	if (nsec == 0 || cabs(sec[0].z1) == 0) {
		free(psd);
		return fail(XP_ERR_DIAGNOSIS, op, path, "PSD.INI holds no impedance of line %s", line);
	}

	/* each recording's signals, as PSD.INI assigns its channels; its end of the line */
	for (e = 0; e < nrecords; e++) {
		RECORD *r = &records[e];
		int found = 0;
		n = atoi(ini(psd, "General", "NumberOfAnalogChannels"));
		for (i = 1; i <= n; i++) {
			int ch;
			double scale, unit;
			snprintf(name, sizeof name, "AnalogChannel%d", i);
			if (strcmp(ini(psd, name, "Device"), r->device) != 0)
				continue;
			ch = atoi(ini(psd, name, "Channel")) - 1;
			scale = strtod(ini(psd, name, "ScaleFactor"), NULL);
			snprintf(r->feeder, sizeof r->feeder, "%s", ini(psd, name, "MonitoredFeederName"));
			for (s = 0; s < 6 && strcasecmp(ini(psd, name, "Signal"), signal_names[s]) != 0; s++)
				;
			if (s == 6 || ch < 0 || ch >= r->nch || r->sig[s])
				continue;
			/* in kA and kV, times the channel's scale factor */
			unit = r->unit[ch][0] == 'k' || r->unit[ch][0] == 'K' ? 1 : r->unit[ch][0] == 'M' ? 1000 : 0.001;
			r->sig[s] = malloc(sizeof(double) * r->ns);
			for (k = 0; k < r->ns; k++)
				r->sig[s][k] = r->v[k * r->nch + ch] * unit * scale;
			found++;
		}
		for (s = 0; s < 6 && r->sig[s]; s++)
			;
		if (found && s < 6) {
			free(psd);
			return fail(XP_ERR_DIAGNOSIS, op, r->file, "PSD.INI names no channel %s of device %s",
				signal_names[s], r->device);
		}
		if (found && strcmp(r->feeder, sec[0].node1) == 0)
			end[0] = r;
		else if (found && strcmp(r->feeder, sec[nsec - 1].node2) == 0)
			end[1] = r;
	}
	free(psd);
	if (end[0] == NULL || end[1] == NULL)
		return fail(XP_ERR_DIAGNOSIS, op, line, "The two-ended fault location needs the recordings of both ends of line %s",
			line);
	/* whole cycles of n samples: the pre-fault cycle repeated is compared with the samples after */
	n = (int)(end[0]->rate / end[0]->freq + 0.5);
	for (e = 0; e < 2; e++)
		if (fabs(end[e]->rate / end[e]->freq - n) > 1e-6)
			return fail(XP_ERR_DIAGNOSIS, op, end[e]->file, "%s: %g Hz is no whole multiple of %g Hz",
				end[e]->file, end[e]->rate, end[0]->freq);
		else if (end[e]->ns < 2 * n)
			return fail(XP_ERR_DIAGNOSIS, op, end[e]->file, "%s: %d samples, two cycles (%d) needed",
				end[e]->file, end[e]->ns, 2 * n);

	/* the faulted phases: their currents rise above twice the pre-fault cycle's RMS, by at least
	   half the largest rise; earth is involved when the residual current rises by a tenth of it */
	for (p = 0; p < 4; p++) {
		double *x = end[0]->sig[p], peak = 0, *residual = NULL;
		if (p == 3) {
			x = residual = malloc(sizeof(double) * end[0]->ns);
			for (k = 0; k < end[0]->ns; k++)
				residual[k] = end[0]->sig[0][k] + end[0]->sig[1][k] + end[0]->sig[2][k];
		}
		for (k = n; k < end[0]->ns; k++)
			if (cycle_rms(x, k, n) > peak)
				peak = cycle_rms(x, k, n);
		if (p < 3) {
			pre[p] = cycle_rms(x, n - 1, n);
			rise[p] = peak - pre[p];
			if (rise[p] > largest)
				largest = rise[p];
		} else
			ground = peak - cycle_rms(x, n - 1, n) >= largest / 10;
		free(residual);
	}
	for (p = 0; p < 3; p++)
		nfaulted += faulted[p] = rise[p] > pre[p] && rise[p] >= largest / 2;
	if (nfaulted == 0)
		return fail(XP_ERR_DIAGNOSIS, op, end[0]->file, "No phase current rises: %s shows no fault", end[0]->file);
	ground |= nfaulted == 1;
	result.type[0] = 0;
	for (p = 0; p < 3; p++)
		if (faulted[p])
			snprintf(result.type + strlen(result.type), 8, "%sL%d", result.type[0] ? "-" : "", p + 1);
	if (ground)
		strcat(result.type, "-E");
	snprintf(result.type_text, sizeof result.type_text, "%s %s", nfaulted == 3 ? "Three-phase fault" :
		nfaulted == 2 ? (ground ? "Two-phase-to-earth fault" : "Phase-to-phase fault") :
		"Single-phase-to-earth fault", result.type);

	/* the fault's span at each end and one cycle in its middle for the phasors, all referred to
	   the first sample of end 1 */
	for (e = 0; e < 2; e++) {
		fault_span(end[e], n, faulted, &span[e][0], &span[e][1]);
		if (span[e][1] - span[e][0] + 1 < n)
			return fail(XP_ERR_DIAGNOSIS, op, end[e]->file, "%s: the fault lasts less than a cycle", end[e]->file);
		k = (span[e][0] + span[e][1] + 1 - n) / 2;
		for (p = 0; p < 3; p++) {
			J[e][p] = phasor(end[e], end[e]->sig[p], k, n, end[0]->t0);
			U[e][p] = phasor(end[e], end[e]->sig[3 + p], k, n, end[0]->t0);
		}
		U1[e] = (U[e][0] + a * U[e][1] + a * a * U[e][2]) / 3;
		I1[e] = (J[e][0] + a * J[e][1] + a * a * J[e][2]) / 3;
		I0[e] = (J[e][0] + J[e][1] + J[e][2]) / 3;
	}
	snprintf(result.reference, sizeof result.reference, "%02d/%02d/%04d.%02d:%02d:%02d.%06ld",
		end[0]->start.tm_mday, end[0]->start.tm_mon + 1, end[0]->start.tm_year + 1900,
		end[0]->start.tm_hour, end[0]->start.tm_min, end[0]->start.tm_sec, end[0]->start_usec);
	result.initial = span[0][0] / end[0]->rate;
	result.final = span[0][1] / end[0]->rate;
	result.peak_ka = 0;
	for (p = 0; p < 3; p++)
		for (k = span[0][0]; faulted[p] && k <= span[0][1]; k++)
			if (fabs(end[0]->sig[p][k]) > result.peak_ka)
				result.peak_ka = fabs(end[0]->sig[p][k]);

	/* Two-ended location with the positive-sequence phasors: in the section i that holds the
	   fault, U1(from end 1 to the section's start) - x z1 I1(end 1) = U1(from end 2 to the
	   section's end) - (length - x) z1 I1(end 2), solved for the real x by least squares; the
	   imaginary remainder, in km, is the tolerance. */
	for (i = 0; i < nsec; i++) {
		sum_a = U1[0];
		sum_b = U1[1];
		for (s = 0; s < i; s++)
			sum_a -= sec[s].length * sec[s].z1 * I1[0];
		for (s = i + 1; s < nsec; s++)
			sum_b -= sec[s].length * sec[s].z1 * I1[1];
		num = sum_a - sum_b + sec[i].length * sec[i].z1 * I1[1];
		den = sec[i].z1 * (I1[0] + I1[1]);
		x = cabs(den) > 0 ? creal(num * conj(den)) / (cabs(den) * cabs(den)) : NAN;
		dev = x < 0 ? -x : x > sec[i].length ? x - sec[i].length : 0;
		if (!isnan(x) && (best < 0 || dev < best)) {
			best = dev;
			at = i;
			result.distance = start + x;
			result.tolerance = fabs(cimag(num * conj(den))) / (cabs(den) * cabs(den));
		}
		start += sec[i].length;
	}
	if (range <= 0)
		range = result.length;
	if (best < 0 || result.distance > range || result.distance < result.length - range)
		return fail(XP_ERR_DIAGNOSIS, op, line, "No fault on line %s", line);
	snprintf(result.section, sizeof result.section, "%s", sec[at].name);
	snprintf(result.line, sizeof result.line, "%s", line);
	snprintf(result.from, sizeof result.from, "%s", end[0]->substation);

	/* fault resistance from the loop at the fault, as seen from end 1: the first faulted phase
	   to earth (or to the star point of a three-phase fault) or, for a phase-to-phase fault,
	   between its two phases */
	for (p = 0; !faulted[p]; p++)
		;
	for (k = p + 1; k < 3 && !faulted[k]; k++)
		;
	ground |= nfaulted == 3;
	vf = ground ? U[0][p] : U[0][p] - U[0][k];
	for (start = 0, s = 0; s < nsec && start < result.distance; start += sec[s++].length) {
		double part = fmin(sec[s].length, result.distance - start);
		drop = ground ? sec[s].z1 * J[0][p] + (sec[s].z0 - sec[s].z1) * I0[0] : sec[s].z1 * (J[0][p] - J[0][k]);
		vf -= part * drop;
	}
	jf = J[0][p] + J[1][p];
	result.resistance = cabs(jf) > 0 ? creal(vf / jf) : 0;
	return 0;
}

/* ---- the calls, in the agent's order ------------------------------------------------------- */

/* every call reads and writes numbers with a dot, whatever the caller's locale */
#define IN_C_LOCALE(call) \
	locale_t c = newlocale(LC_ALL_MASK, "C", (locale_t)0), old = uselocale(c); \
	int rc = call; \
	uselocale(old); \
	freelocale(c); \
	return rc;

static void end_session(void)
{
	int i;
	for (i = 0; i < nrecords; i++)
		free_record(&records[i]);
	nrecords = 0;
	diagnosed = 0;
}

int XpInit(const char *engine_file, const char *client, XPOPTIONS *options)
{
	char *slash;
	end_session();
	queued = 0;
	snprintf(computer, sizeof computer, "%s", client ? client : "");
	message_filter = options ? options->message_filter : 0;
	/* the engine's files lie in the folder of the engine file the caller names */
	local_path(engine_file ? engine_file : "", folder, sizeof folder);
	if ((slash = strrchr(folder, '/')) != NULL)
		*slash = 0;
	else
		snprintf(folder, sizeof folder, ".");
	initialized = 1;
	started = 0;
	return 0;
}

int XpStartSession(long long number)
{
	if (!initialized)
		return fail(XP_ERR_SEQUENCE, "XpStartSession", NULL, "XpInit has not been called");
	end_session();
	session = number;
	started = 1;
	return 0;
}

static int load(int count, XPDATASET *sets)
{
	char path[4096];
	int i, rc;
	if (!started)
		return fail(XP_ERR_SEQUENCE, "XpLoadInputData", NULL, "No session has been started");
	for (i = 0; i < count; i++) {
		if (sets[i].file_type != 1)
			return fail(XP_ERR_INPUT, "XpLoadInputData", sets[i].path, "Data set of type %d: only COMTRADE is read",
				sets[i].file_type);
		if (nrecords == 2)
			return fail(XP_ERR_INPUT, "XpLoadInputData", sets[i].path, "More than two recordings loaded");
		local_path(sets[i].path ? sets[i].path : "", path, sizeof path);
		if ((rc = read_comtrade(&records[nrecords], path)) != 0) {
			free_record(&records[nrecords]);
			return rc;
		}
		snprintf(records[nrecords++].substation, sizeof records[0].substation, "%s",
			sets[i].substation ? sets[i].substation : "");
	}
	return 0;
}

int XpLoadInputData(int count, XPDATASET *sets)
{
	IN_C_LOCALE(load(count, sets))
}

static int run(void)
{
	int rc;
	if (!started)
		return fail(XP_ERR_SEQUENCE, "XpRunDiagnostic", NULL, "No session has been started");
	memset(&result, 0, sizeof result);
	rc = diagnose();
	diagnosed = rc == 0;
	return rc;
}

int XpRunDiagnostic(void)
{
	IN_C_LOCALE(run())
}

/* The result file: in the Output folder beside the folder given (the session folder). */
static int report(const char *output_dir)
{
	static const char *op = "XpProduceDiagReports";
	char path[4096], *slash;
	FILE *f;
	if (!diagnosed)
		return fail(XP_ERR_SEQUENCE, op, NULL, "No diagnosis has been run");
	local_path(output_dir ? output_dir : "", path, sizeof path);
	while ((slash = strrchr(path, '/')) != NULL && slash[1] == 0)
		*slash = 0;
	if ((slash = strrchr(path, '/')) != NULL)
		slash[1] = 0;
	else
		path[0] = 0;
	strcat(path, "Output");
	mkdir(path, 0777);
	snprintf(path + strlen(path), 32, "/Xp%06lld.ini", session);
	if ((f = fopen(path, "w")) == NULL)
		return fail(XP_ERR_OUTPUT, op, path, "%s could not be written", base_name(path));
	fprintf(f, "[Result]\nNumberOfFaults=1\nReferenceTime=%s\n\n[Fault1]\nMainFault=1\n", result.reference);
	fprintf(f, "InitialTime=%.6f\nFinalTime=%.6f\nDuration=%.6f\n", result.initial, result.final,
		result.final - result.initial);
	fprintf(f, "Type=%s\nTypeTranslated=%s\nCurrent_kA=%.3f\n", result.type, result.type_text, result.peak_ka);
	fprintf(f, "Distance_km=%.3f\nFaultDistanceTolerance_km=%.3f\nFaultRelativeDistance_pc=%.1f\n",
		result.distance, result.tolerance, 100 * result.distance / result.length);
	fprintf(f, "LineLength_km=%.3f\nLineName=%s\nFromStationName=%s\n", result.length, result.line, result.from);
	fprintf(f, "FaultResistance_Ohm=%.2f\nFaultedElementName=%s\nFaultLocationAlgorithm=Two-ended fault location\n",
		result.resistance, result.section);
	fprintf(f, "Conclusion=%s fault, %.2f km from %s\n", result.type, result.distance, result.from);
	if (fclose(f) != 0)
		return fail(XP_ERR_OUTPUT, op, path, "%s could not be written", base_name(path));
	return 0;
}

int XpProduceDiagReports(const char *output_dir)
{
	IN_C_LOCALE(report(output_dir))
}

int XpEndSession(void)
{
	if (!started)
		return fail(XP_ERR_SEQUENCE, "XpEndSession", NULL, "No session has been started");
	end_session();
	started = 0;
	return 0;
}

int XpQuit(void)
{
	if (!initialized)
		return fail(XP_ERR_SEQUENCE, "XpQuit", NULL, "XpInit has not been called");
	end_session();
	initialized = started = 0;
	return 0;
}
