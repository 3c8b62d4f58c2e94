/*
 * Stand-in for the recorder database's access library (..\OsDatQB.dll), which cannot be had
 * here. Part 003 (OsDat.cs) imports it; Mono maps it here with a <dllmap> in
 * Siemens.EVDAVIO.dll.config. The records live in memory and in one plain-text data file named
 * by $OSDAT_DATA_FILE: read at connect_db, written at save_db (format: README.md). Structures are
 * laid out as OsDat.cs declares them (Pack=1). Handles handed out (directory hData, channel
 * recording hValues, recording channel lists) are addresses below 2^31, because the managed side
 * keeps them in an int; kernel32's GlobalLock can return such a handle as its address.
 * Only the entries the code calls are here.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <locale.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <time.h>

/* error codes, as OsDatException (OscopDb.cs) names them */
#define OS_OK 0
#define OS_ERROR_QB (-1)
#define OS_ERROR_KEY_NOTFOUND (-4)
#define OS_ERROR_VERSION (-5)
#define OS_ERROR_WRONG_ARGS (-6)
#define OS_ERROR_NOMEMORY (-7)
#define OS_ERROR_WRONGINSTALLATION (-11)

#define OS_ACRM_VALUES 1

/* ---- structures (OsDat.cs) ---------------------------------------------------------------- */

#pragma pack(push, 1)
typedef struct { char db_time[20]; } DBTIME;

typedef struct {
	int16_t region_id; int32_t network_id, substation_id; char substation_name[33];
	int32_t element_id, busbar_id; char element_name[33]; int32_t element_type;
	int16_t section_id, dakon_id, device_id; int32_t device_type, mv_writer;
	int16_t group_id, dau_id, chn_id, binary_index, pattern_id;
	int32_t event_id, record_id, startTime, endTime, nominal_voltage; int16_t reason, quantity;
} FILTER;

typedef struct { int16_t nSizeOfElement, nCountElements; int32_t hData; FILTER filter; } DIRECTORY;

typedef struct {
	int32_t network_id; char network_name[33]; int32_t nominal_voltage; float operating_voltage;
	int16_t nominal_frequency, grounding_mode;
} NETWORK;

typedef struct {
	int32_t substation_id; char substation_name[33], latitude[11], longitude[11]; int32_t text_id;
} SUBSTATION;

typedef struct {
	int32_t element_id; char element_name[33]; int32_t element_type, substation_id, network_id, busbar_id;
	int16_t tefl_device_id, feeder_type; float nominal_current, maximum_current;
	int16_t ct_starpoint, auto_reclosing;
} ELEMENT;

typedef struct {
	int32_t line_id, network_id; char line_name[33]; float line_length;
	int32_t left_feeder_id, right_feeder_id;
	char left_feeder_name[33], left_substation_name[33], right_feeder_name[33], right_substation_name[33];
	int16_t double_line, skip;
} LINE;

typedef struct {
	int32_t line_id; int16_t ordinal; char section_name[33]; int16_t section_type, modal_transformation;
	float length, r0, r1, r2, l0, l1, l2, r_coupling, l_coupling, reserve1, c0, c1, c2;
	uint16_t flag_field; int16_t skip;
} SECTION;

/* loadDevice/storeDevice pass a buffer: the device, then substation and element ids and the
   device-specific part at the offsets Device.cs reads */
typedef struct {
	int16_t device_id; char device_name[33]; int32_t device_type;
	char pad1[611 - 39]; int32_t substation_id; char pad2[685 - 615]; int32_t element_id;
	char pad3[1166 - 689]; int16_t recorder_type; char protection_type[33];
} DEVICE;

typedef struct {
	int16_t device_id, group_id; char group_name[33];
	int32_t nominal_voltage, sfreq_par, lmax, lmin, lflanke; int16_t hist_par;
	int32_t substation_id, element_id; int16_t skip;
} GROUP;

typedef struct {
	int16_t device_id, dau_id, group_id; char dau_name[33]; int16_t type_nr, fw_version, mode_op;
	int32_t p_sperr; int16_t scanfreq, voltage_dau_ref, wiring_type1, wiring_type2;
	int32_t substation_id, element_id, specificDauHandle, specificDauSize; int16_t skip;
} DAU;

typedef struct {
	int16_t device_id, dau_id, chn_id; char chn_leg[33], chn_short[33]; float skew; char unit[9];
	float max_value, min_value, scale_factor; int16_t physical_chn_nr, channel_group_nr, is_source_channel;
	char unit_input[9]; float max_value_input, min_value_input, max_value_transformer,
	min_value_transformer, position_time_axis, amplification; int16_t color_nr, auto_prn;
	int32_t substation_id, element_id; int16_t phase, quantity, sigfreq, skip;
} CHANNEL;

typedef struct {
	int32_t record_id; int16_t device_id, dau_id, chn_id; double start_time;
	int16_t value_type, source_chn_id; double end_time; int16_t value_structure;
	char channel_name[33], channel_label[33]; int32_t history; double scanning_frequency;
	float skew; char unit[9]; int32_t resolution; float transformation_ratio, max_value, min_value,
	scale_factor, max_value_transformer, min_value_transformer, position_time_axis, amplification;
	int16_t color, display, phase, quantity; float signal_frequency;
	int16_t physical_chn_nr, channel_group_nr, voltage_dau_ref, wiring_type, dau_type;
	int32_t mv_writer, values_len; int16_t comp_mode; int32_t hValues; int16_t skip;
} CHREC;

typedef struct {
	int32_t event_id; float fault_distance, fault_resistance, fault_reactance, fault_current;
	char tefl_type_translated[33], conclusion[64]; int32_t full_text_id, xml_text_id;
} EVENT_OLD;

typedef struct {
	int32_t record_id; char time[24]; int32_t time_sec; int16_t time_msec;
	int32_t end_time_sec; int16_t end_time_msec; int32_t start_time_sec; int16_t start_time_msec;
	double recording_length; int16_t device_id; int32_t mv_writer; int16_t reason;
	int32_t info_level, text_id; char remark[33]; int32_t nominal_voltage;
	char substation_name[33], element_name[33]; int32_t event_id; int16_t synchronized;
	int32_t storage_time_sec; EVENT_OLD os_event; int32_t recording_type;
	unsigned char specific_recording[142]; int16_t noOfAnalogChannelRecordings;
	int32_t analogChannelRecordingHandle; int16_t noOfBinaryChannelRecordings;
	int32_t binaryChannelRecordingHandle; int16_t skip;
} RECORDING;

typedef struct {
	int32_t event_id; char time[24]; int32_t time_sec; float time_microsec, initiating_time,
	final_time, duration; char tefl_type_short[17], tefl_type_translated[33];
	float fault_distance, fault_distance_percent, fault_resistance, fault_reactance, fault_current,
	fault_loc_quality, line_length, residual_cost_db;
	char line_name[33], from_station_name[33], faulted_element_name[33], fault_loc_algorithm[33],
	conclusion[64]; int32_t full_text_id, xml_text_id, xml_ref_text_id;
	DIRECTORY recordingDir; int16_t skip;
} EVENT;
#pragma pack(pop)

_Static_assert(sizeof(DIRECTORY) == 144 && sizeof(NETWORK) == 49 && sizeof(SUBSTATION) == 63 &&
	sizeof(ELEMENT) == 69 && sizeof(LINE) == 189 && sizeof(SECTION) == 99 && sizeof(GROUP) == 69 &&
	sizeof(DAU) == 75 && sizeof(CHANNEL) == 156 && sizeof(CHREC) == 197 &&
	sizeof(RECORDING) == 468 && sizeof(EVENT) == 484, "layouts as in OsDat.cs");

/* rows kept in memory besides the structures themselves */
typedef struct { CHREC r; int16_t *values; int nvalues; } CHREC_ROW;
typedef struct { int32_t text_id; char *text; } TEXT;
typedef struct { char *password; } PASSWORD;

/* ---- tables ------------------------------------------------------------------------------- */

struct field { const char *name; char kind; unsigned short off, len; };
#define FLD(T, f, k) { #f, k, offsetof(T, f), sizeof(((T *)0)->f) }
#define END { NULL, 0, 0, 0 }

/* kinds: i int32, h int16, u uint16, f float, d double, s text of fixed length, p text */
static const struct field network_fields[] = {
	FLD(NETWORK, network_id, 'i'), FLD(NETWORK, network_name, 's'), FLD(NETWORK, nominal_voltage, 'i'),
	FLD(NETWORK, operating_voltage, 'f'), FLD(NETWORK, nominal_frequency, 'h'),
	FLD(NETWORK, grounding_mode, 'h'), END };
static const struct field substation_fields[] = {
	FLD(SUBSTATION, substation_id, 'i'), FLD(SUBSTATION, substation_name, 's'),
	FLD(SUBSTATION, latitude, 's'), FLD(SUBSTATION, longitude, 's'), FLD(SUBSTATION, text_id, 'i'), END };
static const struct field element_fields[] = {
	FLD(ELEMENT, element_id, 'i'), FLD(ELEMENT, element_name, 's'), FLD(ELEMENT, element_type, 'i'),
	FLD(ELEMENT, substation_id, 'i'), FLD(ELEMENT, network_id, 'i'), FLD(ELEMENT, busbar_id, 'i'),
	FLD(ELEMENT, tefl_device_id, 'h'), FLD(ELEMENT, feeder_type, 'h'), FLD(ELEMENT, nominal_current, 'f'),
	FLD(ELEMENT, maximum_current, 'f'), FLD(ELEMENT, ct_starpoint, 'h'), FLD(ELEMENT, auto_reclosing, 'h'), END };
static const struct field line_fields[] = {
	FLD(LINE, line_id, 'i'), FLD(LINE, network_id, 'i'), FLD(LINE, line_name, 's'),
	FLD(LINE, left_feeder_id, 'i'), FLD(LINE, right_feeder_id, 'i'), FLD(LINE, double_line, 'h'), END };
static const struct field section_fields[] = {
	FLD(SECTION, line_id, 'i'), FLD(SECTION, ordinal, 'h'), FLD(SECTION, section_name, 's'),
	FLD(SECTION, section_type, 'h'), FLD(SECTION, modal_transformation, 'h'), FLD(SECTION, length, 'f'),
	FLD(SECTION, r0, 'f'), FLD(SECTION, r1, 'f'), FLD(SECTION, r2, 'f'), FLD(SECTION, l0, 'f'),
	FLD(SECTION, l1, 'f'), FLD(SECTION, l2, 'f'), FLD(SECTION, r_coupling, 'f'),
	FLD(SECTION, l_coupling, 'f'), FLD(SECTION, reserve1, 'f'), FLD(SECTION, c0, 'f'),
	FLD(SECTION, c1, 'f'), FLD(SECTION, c2, 'f'), FLD(SECTION, flag_field, 'u'), END };
static const struct field device_fields[] = {
	FLD(DEVICE, device_id, 'h'), FLD(DEVICE, device_name, 's'), FLD(DEVICE, device_type, 'i'),
	FLD(DEVICE, substation_id, 'i'), FLD(DEVICE, element_id, 'i'), FLD(DEVICE, recorder_type, 'h'),
	FLD(DEVICE, protection_type, 's'), END };
static const struct field group_fields[] = {
	FLD(GROUP, device_id, 'h'), FLD(GROUP, group_id, 'h'), FLD(GROUP, group_name, 's'),
	FLD(GROUP, nominal_voltage, 'i'), FLD(GROUP, sfreq_par, 'i'), FLD(GROUP, lmax, 'i'),
	FLD(GROUP, lmin, 'i'), FLD(GROUP, lflanke, 'i'), FLD(GROUP, hist_par, 'h'),
	FLD(GROUP, substation_id, 'i'), FLD(GROUP, element_id, 'i'), END };
static const struct field dau_fields[] = {
	FLD(DAU, device_id, 'h'), FLD(DAU, dau_id, 'h'), FLD(DAU, group_id, 'h'), FLD(DAU, dau_name, 's'),
	FLD(DAU, type_nr, 'h'), FLD(DAU, fw_version, 'h'), FLD(DAU, mode_op, 'h'), FLD(DAU, p_sperr, 'i'),
	FLD(DAU, scanfreq, 'h'), FLD(DAU, voltage_dau_ref, 'h'), FLD(DAU, wiring_type1, 'h'),
	FLD(DAU, wiring_type2, 'h'), FLD(DAU, substation_id, 'i'), FLD(DAU, element_id, 'i'), END };
static const struct field channel_fields[] = {
	FLD(CHANNEL, device_id, 'h'), FLD(CHANNEL, dau_id, 'h'), FLD(CHANNEL, chn_id, 'h'),
	FLD(CHANNEL, chn_leg, 's'), FLD(CHANNEL, chn_short, 's'), FLD(CHANNEL, skew, 'f'),
	FLD(CHANNEL, unit, 's'), FLD(CHANNEL, max_value, 'f'), FLD(CHANNEL, min_value, 'f'),
	FLD(CHANNEL, scale_factor, 'f'), FLD(CHANNEL, physical_chn_nr, 'h'),
	FLD(CHANNEL, channel_group_nr, 'h'), FLD(CHANNEL, is_source_channel, 'h'),
	FLD(CHANNEL, unit_input, 's'), FLD(CHANNEL, max_value_input, 'f'),
	FLD(CHANNEL, min_value_input, 'f'), FLD(CHANNEL, max_value_transformer, 'f'),
	FLD(CHANNEL, min_value_transformer, 'f'), FLD(CHANNEL, position_time_axis, 'f'),
	FLD(CHANNEL, amplification, 'f'), FLD(CHANNEL, color_nr, 'h'), FLD(CHANNEL, auto_prn, 'h'),
	FLD(CHANNEL, substation_id, 'i'), FLD(CHANNEL, element_id, 'i'), FLD(CHANNEL, phase, 'h'),
	FLD(CHANNEL, quantity, 'h'), FLD(CHANNEL, sigfreq, 'h'), END };
static const struct field recording_fields[] = {
	FLD(RECORDING, record_id, 'i'), FLD(RECORDING, time, 's'), FLD(RECORDING, time_sec, 'i'),
	FLD(RECORDING, time_msec, 'h'), FLD(RECORDING, end_time_sec, 'i'), FLD(RECORDING, end_time_msec, 'h'),
	FLD(RECORDING, start_time_sec, 'i'), FLD(RECORDING, start_time_msec, 'h'),
	FLD(RECORDING, recording_length, 'd'), FLD(RECORDING, device_id, 'h'), FLD(RECORDING, mv_writer, 'i'),
	FLD(RECORDING, reason, 'h'), FLD(RECORDING, info_level, 'i'), FLD(RECORDING, text_id, 'i'),
	FLD(RECORDING, remark, 's'), FLD(RECORDING, nominal_voltage, 'i'),
	FLD(RECORDING, substation_name, 's'), FLD(RECORDING, element_name, 's'),
	FLD(RECORDING, event_id, 'i'), FLD(RECORDING, synchronized, 'h'),
	FLD(RECORDING, storage_time_sec, 'i'), FLD(RECORDING, recording_type, 'i'), END };
static const struct field chrec_fields[] = {
	FLD(CHREC, record_id, 'i'), FLD(CHREC, device_id, 'h'), FLD(CHREC, dau_id, 'h'), FLD(CHREC, chn_id, 'h'),
	FLD(CHREC, start_time, 'd'), FLD(CHREC, end_time, 'd'), FLD(CHREC, value_type, 'h'),
	FLD(CHREC, source_chn_id, 'h'), FLD(CHREC, value_structure, 'h'), FLD(CHREC, channel_name, 's'),
	FLD(CHREC, channel_label, 's'), FLD(CHREC, history, 'i'), FLD(CHREC, scanning_frequency, 'd'),
	FLD(CHREC, skew, 'f'), FLD(CHREC, unit, 's'), FLD(CHREC, resolution, 'i'),
	FLD(CHREC, transformation_ratio, 'f'), FLD(CHREC, max_value, 'f'), FLD(CHREC, min_value, 'f'),
	FLD(CHREC, scale_factor, 'f'), FLD(CHREC, max_value_transformer, 'f'),
	FLD(CHREC, min_value_transformer, 'f'), FLD(CHREC, position_time_axis, 'f'),
	FLD(CHREC, amplification, 'f'), FLD(CHREC, color, 'h'), FLD(CHREC, display, 'h'),
	FLD(CHREC, phase, 'h'), FLD(CHREC, quantity, 'h'), FLD(CHREC, signal_frequency, 'f'),
	FLD(CHREC, physical_chn_nr, 'h'), FLD(CHREC, channel_group_nr, 'h'),
	FLD(CHREC, voltage_dau_ref, 'h'), FLD(CHREC, wiring_type, 'h'), FLD(CHREC, dau_type, 'h'),
	FLD(CHREC, mv_writer, 'i'), FLD(CHREC, comp_mode, 'h'), END };
static const struct field event_fields[] = {
	FLD(EVENT, event_id, 'i'), FLD(EVENT, time, 's'), FLD(EVENT, time_sec, 'i'),
	FLD(EVENT, time_microsec, 'f'), FLD(EVENT, initiating_time, 'f'), FLD(EVENT, final_time, 'f'),
	FLD(EVENT, duration, 'f'), FLD(EVENT, tefl_type_short, 's'), FLD(EVENT, tefl_type_translated, 's'),
	FLD(EVENT, fault_distance, 'f'), FLD(EVENT, fault_distance_percent, 'f'),
	FLD(EVENT, fault_resistance, 'f'), FLD(EVENT, fault_reactance, 'f'), FLD(EVENT, fault_current, 'f'),
	FLD(EVENT, fault_loc_quality, 'f'), FLD(EVENT, line_length, 'f'), FLD(EVENT, residual_cost_db, 'f'),
	FLD(EVENT, line_name, 's'), FLD(EVENT, from_station_name, 's'), FLD(EVENT, faulted_element_name, 's'),
	FLD(EVENT, fault_loc_algorithm, 's'), FLD(EVENT, conclusion, 's'), FLD(EVENT, full_text_id, 'i'),
	FLD(EVENT, xml_text_id, 'i'), FLD(EVENT, xml_ref_text_id, 'i'), END };
static const struct field text_fields[] = { FLD(TEXT, text_id, 'i'), FLD(TEXT, text, 'p'), END };
static const struct field password_fields[] = { FLD(PASSWORD, password, 'p'), END };

/* A table holds rows of 'stride' bytes; the structure handed out is the first 'size' bytes and
   its key the first 'keylen' bytes. Order = order of the data file. */
struct table {
	const char *name; const struct field *fields; size_t size, stride, keylen;
	int count, cap; unsigned char *rows;
};
static struct table tables[] = {
	{ "password", password_fields, sizeof(PASSWORD), sizeof(PASSWORD), 0 },
	{ "network", network_fields, sizeof(NETWORK), sizeof(NETWORK), 4 },
	{ "substation", substation_fields, sizeof(SUBSTATION), sizeof(SUBSTATION), 4 },
	{ "element", element_fields, sizeof(ELEMENT), sizeof(ELEMENT), 4 },
	{ "line", line_fields, sizeof(LINE), sizeof(LINE), 4 },
	{ "section", section_fields, sizeof(SECTION), sizeof(SECTION), 6 },
	{ "device", device_fields, sizeof(DEVICE), sizeof(DEVICE), 2 },
	{ "group", group_fields, sizeof(GROUP), sizeof(GROUP), 4 },
	{ "dau", dau_fields, sizeof(DAU), sizeof(DAU), 4 },
	{ "channel", channel_fields, sizeof(CHANNEL), sizeof(CHANNEL), 6 },
	{ "event", event_fields, sizeof(EVENT), sizeof(EVENT), 4 },
	{ "text", text_fields, sizeof(TEXT), sizeof(TEXT), 4 },
	{ "recording", recording_fields, sizeof(RECORDING), sizeof(RECORDING), 4 },
	{ "channel_recording", chrec_fields, sizeof(CHREC), sizeof(CHREC_ROW), 10 },
};
enum { T_PASSWORD, T_NETWORK, T_SUBSTATION, T_ELEMENT, T_LINE, T_SECTION, T_DEVICE, T_GROUP,
	T_DAU, T_CHANNEL, T_EVENT, T_TEXT, T_RECORDING, T_CHREC, T_COUNT };

#define ROW(t, i) ((void *)(tables[t].rows + (size_t)(i) * tables[t].stride))

static int connected, dirty;
static char data_path[4096];

static void *append(int t)
{
	struct table *tb = &tables[t];
	if (tb->count == tb->cap) {
		int cap = tb->cap ? 2 * tb->cap : 16;
		unsigned char *rows = realloc(tb->rows, (size_t)cap * tb->stride);
		if (rows == NULL)
			return NULL;
		tb->rows = rows;
		tb->cap = cap;
	}
	memset(ROW(t, tb->count), 0, tb->stride);
	return ROW(t, tb->count++);
}

static void drop_row(int t, int i)
{
	if (t == T_TEXT)
		free(((TEXT *)ROW(t, i))->text);
	if (t == T_PASSWORD)
		free(((PASSWORD *)ROW(t, i))->password);
	if (t == T_CHREC)
		free(((CHREC_ROW *)ROW(t, i))->values);
}

static void remove_row(int t, int i)
{
	drop_row(t, i);
	memmove(ROW(t, i), ROW(t, i + 1), (size_t)(tables[t].count - i - 1) * tables[t].stride);
	tables[t].count--;
}

static void unload(void)
{
	int t;
	for (t = 0; t < T_COUNT; t++) {
		while (tables[t].count)
			drop_row(t, --tables[t].count);
		free(tables[t].rows);
		tables[t].rows = NULL;
		tables[t].cap = 0;
	}
}

static int find(int t, const void *key)
{
	int i;
	for (i = 0; i < tables[t].count; i++)
		if (memcmp(ROW(t, i), key, tables[t].keylen) == 0)
			return i;
	return -1;
}

/* load by the key at the start of the structure */
static short load_row(int t, void *rec)
{
	int i;
	if (!connected)
		return OS_ERROR_QB;
	if ((i = find(t, rec)) < 0)
		return OS_ERROR_KEY_NOTFOUND;
	memcpy(rec, ROW(t, i), tables[t].size);
	return OS_OK;
}

/* store a record whose key is an int id: 0 or less makes a new record with the next free id,
   which is written back; a positive id replaces that record */
static short store_row(int t, void *rec)
{
	int32_t id, max = 0;
	int i;
	if (!connected)
		return OS_ERROR_QB;
	memcpy(&id, rec, 4);
	if (id > 0) {
		if ((i = find(t, rec)) < 0)
			return OS_ERROR_KEY_NOTFOUND;
		memcpy(ROW(t, i), rec, tables[t].size);
	} else {
		void *row;
		for (i = 0; i < tables[t].count; i++) {
			memcpy(&id, ROW(t, i), 4);
			if (id > max)
				max = id;
		}
		id = max + 1;
		memcpy(rec, &id, 4);
		if ((row = append(t)) == NULL)
			return OS_ERROR_NOMEMORY;
		memcpy(row, rec, tables[t].size);
	}
	dirty = 1;
	return OS_OK;
}

/* replace an existing record found by its key */
static short update_row(int t, const void *rec)
{
	int i;
	if (!connected)
		return OS_ERROR_QB;
	if ((i = find(t, rec)) < 0)
		return OS_ERROR_KEY_NOTFOUND;
	memcpy(ROW(t, i), rec, tables[t].size);
	dirty = 1;
	return OS_OK;
}

static short delete_row(int t, int32_t id)
{
	int i;
	if (!connected)
		return OS_ERROR_QB;
	if ((i = find(t, &id)) < 0)
		return OS_ERROR_KEY_NOTFOUND;
	remove_row(t, i);
	dirty = 1;
	return OS_OK;
}

/* ---- handles below 2^31 ------------------------------------------------------------------- */

static int32_t alloc32(size_t size)
{
	size_t len = size + 16;
	unsigned char *p = mmap(NULL, len, PROT_READ | PROT_WRITE,
		MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
	if (p == MAP_FAILED)
		return 0;
	if ((uintptr_t)p + len > 0x7fffffffu) {
		munmap(p, len);
		return 0;
	}
	memcpy(p, &len, sizeof len);
	return (int32_t)(uintptr_t)(p + 16);
}

static void free32(int32_t handle)
{
	size_t len;
	unsigned char *p;
	if (handle == 0)
		return;
	p = (unsigned char *)(uintptr_t)handle - 16;
	memcpy(&len, p, sizeof len);
	munmap(p, len);
}

#define HPTR(h) ((unsigned char *)(uintptr_t)(h))

/* ---- times: "dd.MM.yyyy HH:mm:ss[.fff]" (the blank may be left out), taken as written (no
   time zone) -------------------------------------------------------------------------------- */

static int parse_time(const char *s, int32_t *sec, int *msec)
{
	struct tm tm;
	int n = 0, ms = 0;
	memset(&tm, 0, sizeof tm);
	if (sscanf(s, "%d.%d.%4d%n", &tm.tm_mday, &tm.tm_mon, &tm.tm_year, &n) != 3)
		return -1;
	s += n;
	if (sscanf(s, " %d:%d:%d%n", &tm.tm_hour, &tm.tm_min, &tm.tm_sec, &n) != 3)
		return -1;
	s += n;
	if (*s == '.') {
		char digits[4] = "000";
		int k;
		for (k = 0, s++; k < 3 && isdigit((unsigned char)s[k]); k++)
			digits[k] = s[k];
		ms = atoi(digits);
	}
	if (tm.tm_year < 100)
		tm.tm_year += tm.tm_year < 70 ? 2000 : 1900;
	tm.tm_year -= 1900;
	tm.tm_mon -= 1;
	*sec = (int32_t)timegm(&tm);
	if (msec)
		*msec = ms;
	return 0;
}

int stringToUnix(DBTIME *t)
{
	int32_t sec;
	char text[21];
	memcpy(text, t->db_time, 20);
	text[20] = 0;
	return parse_time(text, &sec, NULL) == 0 ? sec : -1;
}

void unixToString(int t, DBTIME *out)
{
	time_t tt = t;
	struct tm tm;
	char text[80];
	gmtime_r(&tt, &tm);
	snprintf(text, sizeof text, "%02d.%02d.%04d %02d:%02d:%02d", tm.tm_mday, tm.tm_mon + 1,
		tm.tm_year + 1900, tm.tm_hour, tm.tm_min, tm.tm_sec);
	memcpy(out->db_time, text, sizeof out->db_time - 1);
	out->db_time[sizeof out->db_time - 1] = 0;
}

/* ---- the data file ------------------------------------------------------------------------ */

static void put_text(FILE *f, const char *s)
{
	for (; *s; s++) {
		if (*s == '\\')
			fputs("\\\\", f);
		else if (*s == '\n')
			fputs("\\n", f);
		else if (*s == '\r')
			fputs("\\r", f);
		else if (*s == '\t')
			fputs("\\t", f);
		else
			fputc(*s, f);
	}
}

static void get_text(char *s)
{
	char *out = s;
	for (; *s; s++) {
		if (*s == '\\' && s[1]) {
			s++;
			*out++ = *s == 'n' ? '\n' : *s == 'r' ? '\r' : *s == 't' ? '\t' : *s;
		} else
			*out++ = *s;
	}
	*out = 0;
}

/* the shortest number that reads back as the same float or double */
static const char *shortest(double value, int single)
{
	static char text[40];
	int digits;
	for (digits = 6; digits < 17; digits++) {
		snprintf(text, sizeof text, "%.*g", digits, value);
		if (single ? strtof(text, NULL) == (float)value : strtod(text, NULL) == value)
			break;
	}
	return text;
}

static void write_field(FILE *f, const struct field *fd, const unsigned char *row)
{
	const void *p = row + fd->off;
	int32_t i; int16_t h; uint16_t u; float x; double d;
	switch (fd->kind) {
	case 'i': memcpy(&i, p, 4); if (i) fprintf(f, "%s = %d\n", fd->name, i); break;
	case 'h': memcpy(&h, p, 2); if (h) fprintf(f, "%s = %d\n", fd->name, h); break;
	case 'u': memcpy(&u, p, 2); if (u) fprintf(f, "%s = %u\n", fd->name, u); break;
	case 'f': memcpy(&x, p, 4); if (x != 0) fprintf(f, "%s = %s\n", fd->name, shortest(x, 1)); break;
	case 'd': memcpy(&d, p, 8); if (d != 0) fprintf(f, "%s = %s\n", fd->name, shortest(d, 0)); break;
	case 's': case 'p': {
		char buf[64];
		const char *s = buf;
		if (fd->kind == 'p')
			memcpy(&s, p, sizeof s);
		else {
			memcpy(buf, p, fd->len);
			buf[fd->len - 1] = 0;
		}
		if (s && *s) {
			fprintf(f, "%s = ", fd->name);
			put_text(f, s);
			fputc('\n', f);
		}
		break;
	}
	}
}

static int read_field(const struct field *fd, unsigned char *row, char *value)
{
	void *p = row + fd->off;
	char *end;
	int32_t i; int16_t h; uint16_t u; float x; double d = 0;
	long l = 0;
	if (fd->kind == 's' || fd->kind == 'p') {
		get_text(value);
		if (fd->kind == 'p') {
			char *s = strdup(value), *old;
			memcpy(&old, p, sizeof old);
			free(old);
			memcpy(p, &s, sizeof s);
		} else {
			memset(p, 0, fd->len);
			strncpy(p, value, fd->len - 1);
		}
		return 0;
	}
	if (fd->kind == 'f' || fd->kind == 'd')
		d = strtod(value, &end);
	else
		l = strtol(value, &end, 10);
	if (end == value || *end)
		return -1;
	switch (fd->kind) {
	case 'i': i = (int32_t)l; memcpy(p, &i, 4); break;
	case 'h': h = (int16_t)l; memcpy(p, &h, 2); break;
	case 'u': u = (uint16_t)l; memcpy(p, &u, 2); break;
	case 'f': x = (float)d; memcpy(p, &x, 4); break;
	case 'd': memcpy(p, &d, 8); break;
	}
	return 0;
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

/* what a record takes from others once it is read: the time in seconds from its text, the
   length of the samples */
static void complete_row(int t, void *row)
{
	int ms;
	if (t == T_RECORDING) {
		RECORDING *r = row;
		if (r->time_sec == 0 && r->time[0] && parse_time(r->time, &r->time_sec, &ms) == 0)
			r->time_msec = (int16_t)ms;
	} else if (t == T_EVENT) {
		EVENT *e = row;
		if (e->time_sec == 0 && e->time[0] && parse_time(e->time, &e->time_sec, &ms) == 0)
			e->time_microsec = ms * 1000.0f;
	} else if (t == T_CHREC) {
		CHREC_ROW *c = row;
		c->r.values_len = 2 * c->nvalues;
	}
}

static int add_values(CHREC_ROW *c, char *value)
{
	char *end;
	for (;;) {
		long v;
		int16_t *values;
		while (isspace((unsigned char)*value))
			value++;
		if (!*value)
			return 0;
		v = strtol(value, &end, 10);
		if (end == value || v < -32768 || v > 32767)
			return -1;
		values = realloc(c->values, (size_t)(c->nvalues + 1) * sizeof *values);
		if (values == NULL)
			return -1;
		c->values = values;
		c->values[c->nvalues++] = (int16_t)v;
		value = end;
	}
}

static short read_data(const char *path)
{
	FILE *f = fopen(path, "r");
	char *line = NULL;
	size_t size = 0;
	int t = -1, number = 0;
	unsigned char *row = NULL;
	short rc = OS_OK;
	if (f == NULL)
		return OS_OK;	/* no file yet: an empty database, written at the first save */
	while (rc == OS_OK && getline(&line, &size, f) >= 0) {
		char *s = trim(line), *eq, *key, *value;
		const struct field *fd;
		number++;
		if (*s == 0 || *s == '#' || *s == ';')
			continue;
		if (*s == '[') {
			char *close = strchr(s, ']');
			if (row)
				complete_row(t, row);
			row = NULL;
			for (t = 0; close && t < T_COUNT; t++)
				if (close - s - 1 == (long)strlen(tables[t].name) &&
				    strncmp(s + 1, tables[t].name, close - s - 1) == 0)
					break;
			if (close == NULL || t == T_COUNT)
				rc = OS_ERROR_VERSION;
			else if ((row = append(t)) == NULL)
				rc = OS_ERROR_NOMEMORY;
			continue;
		}
		if (row == NULL || (eq = strchr(s, '=')) == NULL) {
			rc = OS_ERROR_VERSION;
			continue;
		}
		*eq = 0;
		key = trim(s);
		value = trim(eq + 1);
		if (t == T_CHREC && strcmp(key, "values") == 0) {
			if (add_values((CHREC_ROW *)row, value) != 0)
				rc = OS_ERROR_VERSION;
			continue;
		}
		for (fd = tables[t].fields; fd->name && strcmp(fd->name, key) != 0; fd++)
			;
		if (fd->name == NULL || read_field(fd, row, value) != 0)
			rc = OS_ERROR_VERSION;
	}
	if (row && rc == OS_OK)
		complete_row(t, row);
	if (rc != OS_OK)
		fprintf(stderr, "osdatqb: %s:%d: not a record, field or value of the data file\n", path, number);
	free(line);
	fclose(f);
	return rc;
}

static short write_data(const char *path)
{
	char tmp[4096];
	FILE *f;
	int t, i, k;
	snprintf(tmp, sizeof tmp, "%s.tmp", path);
	if ((f = fopen(tmp, "w")) == NULL)
		return OS_ERROR_QB;
	fputs("# recorder database (stubs/native/osdatqb.c; format: README.md)\n", f);
	for (t = 0; t < T_COUNT; t++)
		for (i = 0; i < tables[t].count; i++) {
			const struct field *fd;
			fprintf(f, "\n[%s]\n", tables[t].name);
			for (fd = tables[t].fields; fd->name; fd++)
				write_field(f, fd, ROW(t, i));
			if (t == T_CHREC) {
				CHREC_ROW *c = ROW(t, i);
				for (k = 0; k < c->nvalues; k++)
					fprintf(f, "%s%d%s", k % 20 ? " " : "values = ", c->values[k],
						k % 20 == 19 || k == c->nvalues - 1 ? "\n" : "");
			}
		}
	if (fclose(f) != 0 || rename(tmp, path) != 0)
		return OS_ERROR_QB;
	return OS_OK;
}

/* numbers in the data file are written and read the same on every machine */
static short with_c_numbers(short (*job)(const char *), const char *path)
{
	locale_t c = newlocale(LC_NUMERIC_MASK, "C", (locale_t)0);
	locale_t old = uselocale(c);
	short rc = job(path);
	uselocale(old);
	freelocale(c);
	return rc;
}

/* ---- connection and transactions ---------------------------------------------------------- */

short connect_db(void)
{
	const char *path = getenv("OSDAT_DATA_FILE");
	short rc;
	if (connected)
		return OS_OK;
	if (path == NULL || *path == 0)
		return OS_ERROR_WRONGINSTALLATION;
	snprintf(data_path, sizeof data_path, "%s", path);
	if ((rc = with_c_numbers(read_data, data_path)) != OS_OK) {
		unload();
		return rc;
	}
	connected = 1;
	dirty = 0;
	return OS_OK;
}

/* changes not saved with save_db are dropped */
short disconnect_db(void)
{
	if (!connected)
		return OS_ERROR_QB;
	unload();
	connected = 0;
	return OS_OK;
}

short beginTransaction(short access, short isolationlevel)
{
	return connected ? OS_OK : OS_ERROR_QB;
}

short save_db(short mode)
{
	short rc;
	if (!connected)
		return OS_ERROR_QB;
	if (dirty && (rc = with_c_numbers(write_data, data_path)) != OS_OK)
		return rc;
	dirty = 0;
	return OS_OK;
}

short checkPassword(const char *pwd)
{
	PASSWORD *p;
	if (!connected)
		return OS_ERROR_QB;
	if (tables[T_PASSWORD].count == 0)
		return 0;
	p = ROW(T_PASSWORD, 0);
	return p->password && pwd && strcmp(p->password, pwd) == 0 ? 1 : 0;
}

/* ---- directories (getAt and setAt count from 0) ------------------------------------------- */

void initDir(DIRECTORY *dir)
{
	memset(dir, 0, sizeof *dir);
	dir->filter.group_id = -1;
}

void initRecordingDir(DIRECTORY *dir)
{
	initDir(dir);
}

void removeAll(DIRECTORY *dir)
{
	free32(dir->hData);
	dir->hData = 0;
	dir->nCountElements = 0;
}

int setSize(DIRECTORY *dir, short sizeOfElement, short countElements)
{
	removeAll(dir);
	if (sizeOfElement <= 0 || countElements < 0)
		return 0;
	dir->nSizeOfElement = sizeOfElement;
	if (countElements && (dir->hData = alloc32((size_t)sizeOfElement * countElements)) == 0)
		return 0;
	dir->nCountElements = countElements;
	return 1;
}

int getAt(DIRECTORY *dir, short index, void *element)
{
	if (dir->hData == 0 || index < 0 || index >= dir->nCountElements)
		return 0;
	memcpy(element, HPTR(dir->hData) + (size_t)index * dir->nSizeOfElement, dir->nSizeOfElement);
	return 1;
}

int setAt(DIRECTORY *dir, short index, const void *element)
{
	if (dir->hData == 0 || index < 0 || index >= dir->nCountElements)
		return 0;
	memcpy(HPTR(dir->hData) + (size_t)index * dir->nSizeOfElement, element, dir->nSizeOfElement);
	return 1;
}

/* A filter field left at 0 (group_id: -1) selects all; device_type and mv_writer are bits. */
#define SAME(field, value) (!(f->field) || (f->field) == (value))

static int line_matches(const FILTER *f, const LINE *l)
{
	return SAME(network_id, l->network_id) &&
		(!f->element_id || l->left_feeder_id == f->element_id || l->right_feeder_id == f->element_id);
}

static int matches(int t, const FILTER *f, const void *row)
{
	switch (t) {
	case T_NETWORK: return SAME(network_id, ((const NETWORK *)row)->network_id);
	case T_SUBSTATION: return SAME(substation_id, ((const SUBSTATION *)row)->substation_id);
	case T_ELEMENT: {
		const ELEMENT *e = row;
		return SAME(element_type, e->element_type) && SAME(network_id, e->network_id) &&
			SAME(substation_id, e->substation_id) && SAME(element_id, e->element_id) &&
			SAME(busbar_id, e->busbar_id);
	}
	case T_LINE: return line_matches(f, row);
	case T_DEVICE: {
		const DEVICE *d = row;
		return SAME(device_id, d->device_id) && (!f->device_type || (f->device_type & d->device_type)) &&
			SAME(substation_id, d->substation_id) && SAME(element_id, d->element_id);
	}
	case T_GROUP: {
		const GROUP *g = row;
		return SAME(device_id, g->device_id) && (f->group_id == -1 || f->group_id == g->group_id) &&
			SAME(substation_id, g->substation_id) && SAME(element_id, g->element_id);
	}
	case T_DAU: {
		const DAU *d = row;
		return SAME(device_id, d->device_id) && SAME(dau_id, d->dau_id) &&
			(f->group_id == -1 || f->group_id == d->group_id) &&
			SAME(substation_id, d->substation_id) && SAME(element_id, d->element_id);
	}
	case T_CHANNEL: {
		const CHANNEL *c = row;
		return SAME(device_id, c->device_id) && SAME(dau_id, c->dau_id) && SAME(chn_id, c->chn_id) &&
			SAME(substation_id, c->substation_id) && SAME(element_id, c->element_id);
	}
	case T_RECORDING: {
		const RECORDING *r = row;
		return SAME(record_id, r->record_id) && SAME(event_id, r->event_id) &&
			SAME(device_id, r->device_id) && (!f->mv_writer || (f->mv_writer & r->mv_writer)) &&
			(!f->startTime || r->time_sec >= f->startTime) && (!f->endTime || r->time_sec <= f->endTime);
	}
	}
	return 0;
}

/* what a line takes from others: its length from its sections, the names of its ends */
static void complete_line(LINE *l)
{
	int i, k;
	l->line_length = 0;
	for (i = 0; i < tables[T_SECTION].count; i++) {
		SECTION *s = ROW(T_SECTION, i);
		if (s->line_id == l->line_id)
			l->line_length += s->length;
	}
	for (k = 0; k < 2; k++) {
		int32_t id = k ? l->right_feeder_id : l->left_feeder_id;
		char *feeder = k ? l->right_feeder_name : l->left_feeder_name;
		char *station = k ? l->right_substation_name : l->left_substation_name;
		int e = find(T_ELEMENT, &id), s;
		feeder[0] = station[0] = 0;
		if (id <= 0 || e < 0)
			continue;
		memcpy(feeder, ((ELEMENT *)ROW(T_ELEMENT, e))->element_name, 33);
		if ((s = find(T_SUBSTATION, &((ELEMENT *)ROW(T_ELEMENT, e))->substation_id)) >= 0)
			memcpy(station, ((SUBSTATION *)ROW(T_SUBSTATION, s))->substation_name, 33);
	}
}

/* fills the directory with the records of table t that its filter selects */
static short load_dir(int t, DIRECTORY *dir)
{
	int i, n = 0;
	unsigned char *out;
	if (!connected)
		return OS_ERROR_QB;
	for (i = 0; i < tables[t].count; i++)
		n += matches(t, &dir->filter, ROW(t, i));
	dir->nSizeOfElement = (int16_t)tables[t].size;
	dir->nCountElements = 0;
	dir->hData = 0;
	if (n == 0)
		return OS_OK;
	if ((dir->hData = alloc32(tables[t].size * n)) == 0)
		return OS_ERROR_NOMEMORY;
	out = HPTR(dir->hData);
	for (i = 0; i < tables[t].count; i++)
		if (matches(t, &dir->filter, ROW(t, i))) {
			memcpy(out, ROW(t, i), tables[t].size);
			if (t == T_LINE)
				complete_line((LINE *)out);
			out += tables[t].size;
		}
	dir->nCountElements = (int16_t)n;
	return OS_OK;
}

/* ---- networks, substations, substation elements ------------------------------------------- */

short loadNetwork(NETWORK *n) { return load_row(T_NETWORK, n); }
short storeNetwork(NETWORK *n) { return store_row(T_NETWORK, n); }
short deleteNetwork(int id) { return delete_row(T_NETWORK, id); }
short loadNetworkDir(DIRECTORY *dir) { return load_dir(T_NETWORK, dir); }

short loadSubstation(SUBSTATION *s) { return load_row(T_SUBSTATION, s); }
short storeSubstation(SUBSTATION *s) { return store_row(T_SUBSTATION, s); }
short deleteSubstation(int id) { return delete_row(T_SUBSTATION, id); }
short loadSubstationDir(DIRECTORY *dir) { return load_dir(T_SUBSTATION, dir); }

short loadSubstationElement(ELEMENT *e) { return load_row(T_ELEMENT, e); }
short storeSubstationElement(ELEMENT *e) { return store_row(T_ELEMENT, e); }
short deleteSubstationElement(int id) { return delete_row(T_ELEMENT, id); }
short loadSubstationElementDir(DIRECTORY *dir) { return load_dir(T_ELEMENT, dir); }

/* the line at the given feeder and the feeder at its other end */
short findRemoteFeeder(int feederId, ELEMENT *element, LINE *line)
{
	int i;
	if (!connected)
		return OS_ERROR_QB;
	memset(element, 0, sizeof *element);
	memset(line, 0, sizeof *line);
	for (i = 0; i < tables[T_LINE].count; i++) {
		LINE *l = ROW(T_LINE, i);
		if (feederId > 0 && (l->left_feeder_id == feederId || l->right_feeder_id == feederId)) {
			*line = *l;
			complete_line(line);
			element->element_id = l->left_feeder_id == feederId ? l->right_feeder_id : l->left_feeder_id;
			if (load_row(T_ELEMENT, element) == OS_OK)
				return OS_OK;
			memset(element, 0, sizeof *element);
			return OS_ERROR_KEY_NOTFOUND;
		}
	}
	return OS_ERROR_KEY_NOTFOUND;
}

/* ---- lines and their sections ------------------------------------------------------------- */

static int by_ordinal(const void *a, const void *b)
{
	return ((const SECTION *)a)->ordinal - ((const SECTION *)b)->ordinal;
}

short loadLine(LINE *line, DIRECTORY *sections)
{
	short rc = load_row(T_LINE, line);
	int i, n = 0;
	SECTION *out;
	if (rc != OS_OK)
		return rc;
	complete_line(line);
	for (i = 0; i < tables[T_SECTION].count; i++)
		n += ((SECTION *)ROW(T_SECTION, i))->line_id == line->line_id;
	initDir(sections);
	if (!setSize(sections, sizeof(SECTION), (short)n))
		return OS_ERROR_NOMEMORY;
	out = (SECTION *)HPTR(sections->hData);
	for (i = 0; i < tables[T_SECTION].count; i++)
		if (((SECTION *)ROW(T_SECTION, i))->line_id == line->line_id)
			*out++ = *(SECTION *)ROW(T_SECTION, i);
	if (n)
		qsort(HPTR(sections->hData), n, sizeof(SECTION), by_ordinal);
	return OS_OK;
}

/* stores the line and replaces its sections with those of the directory */
short storeLine(LINE *line, DIRECTORY *sections)
{
	short rc;
	int i;
	if (sections->nCountElements && (sections->hData == 0 || sections->nSizeOfElement != sizeof(SECTION)))
		return OS_ERROR_WRONG_ARGS;
	if ((rc = store_row(T_LINE, line)) != OS_OK)
		return rc;
	for (i = tables[T_SECTION].count - 1; i >= 0; i--)
		if (((SECTION *)ROW(T_SECTION, i))->line_id == line->line_id)
			remove_row(T_SECTION, i);
	for (i = 0; i < sections->nCountElements; i++) {
		SECTION *s = append(T_SECTION);
		if (s == NULL)
			return OS_ERROR_NOMEMORY;
		memcpy(s, HPTR(sections->hData) + (size_t)i * sizeof(SECTION), sizeof(SECTION));
		s->line_id = line->line_id;
	}
	complete_line(line);
	return OS_OK;
}

short deleteLine(int id)
{
	short rc = delete_row(T_LINE, id);
	int i;
	for (i = tables[T_SECTION].count - 1; rc == OS_OK && i >= 0; i--)
		if (((SECTION *)ROW(T_SECTION, i))->line_id == id)
			remove_row(T_SECTION, i);
	return rc;
}

short loadLineDir(DIRECTORY *dir) { return load_dir(T_LINE, dir); }

/* ---- devices, groups, DAUs, channels (these are changed, not made, through the API) ------- */

short loadDevice(void *device, int flags) { return load_row(T_DEVICE, device); }
short storeDevice(void *device, int flags) { return update_row(T_DEVICE, device); }
short loadDeviceDir(DIRECTORY *dir, int flags) { return load_dir(T_DEVICE, dir); }

short loadGroup(GROUP *g, int flags) { return load_row(T_GROUP, g); }
short loadGroupDir(DIRECTORY *dir, int flags) { return load_dir(T_GROUP, dir); }

short loadDau(DAU *d, int flags) { return load_row(T_DAU, d); }
short storeDau(DAU *d, int flags) { return update_row(T_DAU, d); }
short loadDauDir(DIRECTORY *dir, int flags) { return load_dir(T_DAU, dir); }

short loadAnalogChannel(CHANNEL *c, int flags) { return load_row(T_CHANNEL, c); }
short storeAnalogChannel(CHANNEL *c, int flags) { return update_row(T_CHANNEL, c); }
short loadAnalogChannelDir(DIRECTORY *dir, int flags) { return load_dir(T_CHANNEL, dir); }

/* ---- recordings, channel recordings, events, texts ---------------------------------------- */

short loadRecording(RECORDING *rec, int flags)
{
	short rc = load_row(T_RECORDING, rec);
	int i;
	if (rc != OS_OK)
		return rc;
	for (i = 0; i < tables[T_CHREC].count; i++)
		rec->noOfAnalogChannelRecordings += ((CHREC *)ROW(T_CHREC, i))->record_id == rec->record_id;
	return OS_OK;
}

short deleteRecordingContents(RECORDING *rec)
{
	free32(rec->analogChannelRecordingHandle);
	rec->analogChannelRecordingHandle = 0;
	rec->noOfAnalogChannelRecordings = 0;
	return OS_OK;
}

/* the channel recordings of the recording (without their values); the list belongs to the
   recording and is released with deleteRecordingContents */
void makeAnalogChannelRecordingDir(RECORDING *rec, DIRECTORY *dir)
{
	int i, n = 0;
	initDir(dir);
	dir->nSizeOfElement = sizeof(CHREC);
	if (rec->analogChannelRecordingHandle == 0) {
		for (i = 0; i < tables[T_CHREC].count; i++)
			n += ((CHREC *)ROW(T_CHREC, i))->record_id == rec->record_id;
		if (n && (rec->analogChannelRecordingHandle = alloc32(n * sizeof(CHREC))) != 0) {
			CHREC *out = (CHREC *)HPTR(rec->analogChannelRecordingHandle);
			for (i = 0; i < tables[T_CHREC].count; i++)
				if (((CHREC *)ROW(T_CHREC, i))->record_id == rec->record_id)
					*out++ = *(CHREC *)ROW(T_CHREC, i);
		}
		rec->noOfAnalogChannelRecordings = rec->analogChannelRecordingHandle ? (int16_t)n : 0;
	}
	dir->hData = rec->analogChannelRecordingHandle;
	dir->nCountElements = rec->noOfAnalogChannelRecordings;
}

/* by record, device, DAU and channel; with OS_ACRM_VALUES, hValues is the address of values_len
   bytes of 16-bit samples, released with deleteChannelRecordingContents */
short loadAnalogChannelRecording(CHREC *rec, int flags)
{
	int i;
	CHREC_ROW *c;
	if (!connected)
		return OS_ERROR_QB;
	if ((i = find(T_CHREC, rec)) < 0)
		return OS_ERROR_KEY_NOTFOUND;
	c = ROW(T_CHREC, i);
	*rec = c->r;
	if ((flags & OS_ACRM_VALUES) && c->nvalues) {
		if ((rec->hValues = alloc32((size_t)c->nvalues * 2)) == 0)
			return OS_ERROR_NOMEMORY;
		memcpy(HPTR(rec->hValues), c->values, (size_t)c->nvalues * 2);
	}
	return OS_OK;
}

short deleteChannelRecordingContents(CHREC *rec, void *binaryChannelRecording)
{
	free32(rec->hValues);
	rec->hValues = 0;
	rec->values_len = 0;
	return OS_OK;
}

/* the recordings the filter selects (startTime..endTime in seconds); 0, the count in the
   directory */
short loadRecordingDir(DIRECTORY *dir, int flags) { return load_dir(T_RECORDING, dir); }

short deleteRecordingDirContents(DIRECTORY *dir)
{
	removeAll(dir);
	return OS_OK;
}

short loadEvent(EVENT *e, int flags) { return load_row(T_EVENT, e); }

short storeEvent(EVENT *e, int flags)
{
	EVENT stored = *e;
	short rc;
	memset(&stored.recordingDir, 0, sizeof stored.recordingDir);
	rc = store_row(T_EVENT, &stored);
	e->event_id = stored.event_id;
	return rc;
}

/* stores text_len characters of the text; an id of 0 or less makes a new text */
short storeTextEx(int *text_id, const char *text, int64_t text_len)
{
	TEXT *t;
	int i;
	size_t len = text ? strlen(text) : 0;
	if (!connected)
		return OS_ERROR_QB;
	if (text_len >= 0 && (size_t)text_len < len)
		len = (size_t)text_len;
	if (*text_id > 0) {
		if ((i = find(T_TEXT, text_id)) < 0)
			return OS_ERROR_KEY_NOTFOUND;
		t = ROW(T_TEXT, i);
		free(t->text);
	} else {
		int32_t max = 0;
		for (i = 0; i < tables[T_TEXT].count; i++)
			if (((TEXT *)ROW(T_TEXT, i))->text_id > max)
				max = ((TEXT *)ROW(T_TEXT, i))->text_id;
		if ((t = append(T_TEXT)) == NULL)
			return OS_ERROR_NOMEMORY;
		t->text_id = *text_id = max + 1;
	}
	t->text = strndup(text ? text : "", len);
	dirty = 1;
	return t->text ? OS_OK : OS_ERROR_NOMEMORY;
}
