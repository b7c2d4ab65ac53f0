/*
 * Stand-in for SetupPOS_PCSConfigCS.dll, the native module behind SetupPOS's
 * com.privato.pos.SetupPOS.port.PCSConfig: the logical ports of the port configuration service,
 * each with numbered settings (0 port type, 1 port name, 5 baud rate, 7 data bits, 8 parity,
 * 9 stop bits, 10 handshake, ...). The ports live in a text file, one setting a line
 * "<port>\t<number>\t<value>": $SETUPPOS_PCSCONFIG, else PCSConfig.txt in the working folder.
 * A new file starts with one port for each serial (/dev/ttyS*, ttyUSB*, ttyACM*) and parallel
 * (/dev/lp*, parport*) device of this machine. The service URL is not used: the service is this
 * machine. Strings are UTF-16, as Mono passes LPWStr and char[] with CharSet.Unicode.
 */
#include <glob.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define CONFIG_SUCCESS                   0x00000000
#define CONFIG_ERR_PARAM                 ((int)0x80000003)
#define CONFIG_ERR_MEM_MORE              ((int)0x80000009)
#define CONFIG_ERR_ACCESS_DENY           0x20000003
#define CONFIG_ERR_ADD_PORT              0x20000001
#define CONFIG_ERR_PORT_CONFIG_NOT_FOUND 0x2000000b

#define CONFIG_PARAM_PORT_TYPE     0
#define CONFIG_PARAM_NAME          1
#define CONFIG_PARAM_PORT_SERIAL   1
#define CONFIG_PARAM_PORT_PARALLEL 2

#define MAX_SETTINGS 512
#define MAX_TEXT 256

typedef struct {
	char port[MAX_TEXT];
	int number;
	char value[MAX_TEXT];
} Setting;

static Setting settings[MAX_SETTINGS];
static int setting_count = 0;

static const char *store_path(void)
{
	const char *path = getenv("SETUPPOS_PCSCONFIG");
	return (path != NULL && path[0] != '\0') ? path : "PCSConfig.txt";
}

static int save(void)
{
	FILE *f = fopen(store_path(), "w");
	int i;
	if (f == NULL) {
		return CONFIG_ERR_ACCESS_DENY;
	}
	for (i = 0; i < setting_count; i++) {
		fprintf(f, "%s\t%d\t%s\n", settings[i].port, settings[i].number, settings[i].value);
	}
	fclose(f);
	return CONFIG_SUCCESS;
}

static Setting *find(const char *port, int number)
{
	int i;
	for (i = 0; i < setting_count; i++) {
		if (strcmp(settings[i].port, port) == 0 && (number < 0 || settings[i].number == number)) {
			return &settings[i];
		}
	}
	return NULL;
}

static int put(const char *port, int number, const char *value)
{
	Setting *s = find(port, number);
	if (s == NULL) {
		if (setting_count == MAX_SETTINGS) {
			return CONFIG_ERR_MEM_MORE;
		}
		s = &settings[setting_count++];
		snprintf(s->port, MAX_TEXT, "%s", port);
		s->number = number;
	}
	snprintf(s->value, MAX_TEXT, "%s", value);
	return CONFIG_SUCCESS;
}

/* A new port name "PORT<n>", n the lowest number not in use. */
static void new_port_name(char *name)
{
	int n = 1;
	do {
		snprintf(name, MAX_TEXT, "PORT%d", n++);
	} while (find(name, -1) != NULL);
}

static void seed(const char *pattern, int type)
{
	glob_t g;
	size_t i;
	char name[MAX_TEXT], text[16];
	if (glob(pattern, 0, NULL, &g) != 0) {
		return;
	}
	for (i = 0; i < g.gl_pathc; i++) {
		new_port_name(name);
		snprintf(text, sizeof(text), "%d", type);
		put(name, CONFIG_PARAM_PORT_TYPE, text);
		put(name, CONFIG_PARAM_NAME, g.gl_pathv[i]);
	}
	globfree(&g);
}

static void from_utf16(const uint16_t *in, char *out)
{
	int i = 0;
	if (in != NULL) {
		for (; in[i] != 0 && i < MAX_TEXT - 1; i++) {
			out[i] = (in[i] < 0x80) ? (char)in[i] : '?';
		}
	}
	out[i] = '\0';
}

/* Copies text (with the '\0' separators it holds) into a caller buffer of *count units; with no
 * buffer only the length is given. */
static int to_utf16(const char *text, int length, uint16_t *out, int *count)
{
	int i;
	if (count == NULL) {
		return CONFIG_ERR_PARAM;
	}
	if (out == NULL) {
		*count = length;
		return CONFIG_SUCCESS;
	}
	if (*count < length) {
		*count = length;
		return CONFIG_ERR_MEM_MORE;
	}
	for (i = 0; i < length; i++) {
		out[i] = (unsigned char)text[i];
	}
	*count = length;
	return CONFIG_SUCCESS;
}

int CS_InitializePortConfig(void)
{
	FILE *f = fopen(store_path(), "r");
	char line[3 * MAX_TEXT], *port, *number, *value;
	setting_count = 0;
	if (f == NULL) {
		seed("/dev/ttyS*", CONFIG_PARAM_PORT_SERIAL);
		seed("/dev/ttyUSB*", CONFIG_PARAM_PORT_SERIAL);
		seed("/dev/ttyACM*", CONFIG_PARAM_PORT_SERIAL);
		seed("/dev/lp*", CONFIG_PARAM_PORT_PARALLEL);
		seed("/dev/parport*", CONFIG_PARAM_PORT_PARALLEL);
		return save();
	}
	while (fgets(line, sizeof(line), f) != NULL) {
		line[strcspn(line, "\r\n")] = '\0';
		port = strtok(line, "\t");
		number = strtok(NULL, "\t");
		value = strtok(NULL, "");
		if (port != NULL && number != NULL) {
			put(port, atoi(number), value != NULL ? value : "");
		}
	}
	fclose(f);
	return CONFIG_SUCCESS;
}

/* The logical port names, each followed by '\0'. */
int CS_EnumPortName(const uint16_t *url, uint16_t *ports, int *count)
{
	static char text[MAX_SETTINGS * MAX_TEXT];
	int i, length = 0;
	(void)url;
	for (i = 0; i < setting_count; i++) {
		if (find(settings[i].port, -1) == &settings[i]) {
			length += snprintf(text + length, sizeof(text) - length, "%s", settings[i].port) + 1;
		}
	}
	return to_utf16(text, length, ports, count);
}

int CS_AddPort(const uint16_t *url, uint16_t *name, int *count)
{
	char port[MAX_TEXT];
	int result;
	(void)url;
	new_port_name(port);
	if ((result = put(port, CONFIG_PARAM_PORT_TYPE, "0")) != CONFIG_SUCCESS) {
		return CONFIG_ERR_ADD_PORT;
	}
	if ((result = save()) != CONFIG_SUCCESS) {
		return result;
	}
	return to_utf16(port, (int)strlen(port), name, count);
}

int CS_DeletePort(const uint16_t *url, const uint16_t *name)
{
	char port[MAX_TEXT];
	int i, j = 0;
	(void)url;
	from_utf16(name, port);
	if (find(port, -1) == NULL) {
		return CONFIG_ERR_PORT_CONFIG_NOT_FOUND;
	}
	for (i = 0; i < setting_count; i++) {
		if (strcmp(settings[i].port, port) != 0) {
			settings[j++] = settings[i];
		}
	}
	setting_count = j;
	return save();
}

int CS_GetPortConfigNumber(const uint16_t *url, const uint16_t *name, int number, int *value)
{
	char port[MAX_TEXT];
	Setting *s;
	(void)url;
	from_utf16(name, port);
	if ((s = find(port, number)) == NULL) {
		return CONFIG_ERR_PORT_CONFIG_NOT_FOUND;
	}
	*value = atoi(s->value);
	return CONFIG_SUCCESS;
}

int CS_GetPortConfigString(const uint16_t *url, const uint16_t *name, int number, uint16_t *value, int *count)
{
	char port[MAX_TEXT];
	Setting *s;
	(void)url;
	from_utf16(name, port);
	if ((s = find(port, number)) == NULL) {
		return CONFIG_ERR_PORT_CONFIG_NOT_FOUND;
	}
	return to_utf16(s->value, (int)strlen(s->value), value, count);
}

static int set_text(const uint16_t *name, int number, const char *text)
{
	char port[MAX_TEXT];
	int result;
	from_utf16(name, port);
	if (find(port, -1) == NULL) {
		return CONFIG_ERR_PORT_CONFIG_NOT_FOUND;
	}
	if ((result = put(port, number, text)) != CONFIG_SUCCESS) {
		return result;
	}
	return save();
}

int CS_SetPortConfigNumber(const uint16_t *url, const uint16_t *name, int number, int value)
{
	char text[16];
	(void)url;
	snprintf(text, sizeof(text), "%d", value);
	return set_text(name, number, text);
}

int CS_SetPortConfigString(const uint16_t *url, const uint16_t *name, int number, const uint16_t *value)
{
	char text[MAX_TEXT];
	(void)url;
	from_utf16(value, text);
	return set_text(name, number, text);
}

int CS_DeletePortConfig(const uint16_t *url, const uint16_t *name, int number)
{
	char port[MAX_TEXT];
	int i;
	(void)url;
	from_utf16(name, port);
	for (i = 0; i < setting_count; i++) {
		if (strcmp(settings[i].port, port) == 0 && settings[i].number == number) {
			settings[i] = settings[--setting_count];
			return save();
		}
	}
	return CONFIG_ERR_PORT_CONFIG_NOT_FOUND;
}
