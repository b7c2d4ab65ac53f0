/*
 * Stand-in for CSMivolixPHJNI, the native module of the PortHandler port driver that
 * com.privato.pos.comm.PortHandlerIO P/Invokes (CS_Open, CS_Write, CS_Read, CS_IOCtl, ...).
 * It is the device on the port: a receipt printer that records every byte written to it and answers,
 * from what it was sent, the requests the service objects make. It does not answer the unique-device
 * challenge of the ST-EP4 printer initialization (that check stays in force).
 *
 * Settings (environment variables, read on every call, so they can change during a run):
 *   CSMIVOLIX_PORTS       comma-separated port names that exist (default DEFAULT_PORTS below);
 *                         opening any other name fails with PORT_OPEN_FAILURE.
 *   CSMIVOLIX_RECORD      file to which every byte written to a port is appended; "{port}" in it is
 *                         replaced by the port name. Unset: nothing is recorded.
 *   CSMIVOLIX_STATE       state of the device: words out of online, coveropen, nearend, paperend,
 *                         draweropen, drawer2open, check, off, separated by commas or spaces (default
 *                         online); check: a check is put into the check scanner (check_*).
 *   CSMIVOLIX_STATE_FILE  file holding the state in the same words; when it exists it overrides
 *                         CSMIVOLIX_STATE and is read on every poll, so a run can switch the state.
 *   CSMIVOLIX_SCAN        file of scanner frames, read once by the next read of the port (scan_input).
 *   CSMIVOLIX_DISPLAY_RECORD  file to which every byte the customer display takes (written after
 *                         ESC = 2) is appended, "{port}" as in CSMIVOLIX_RECORD. Unset: not recorded.
 *
 * To teach the device a new request, add a case to dispatch() (data written) or CS_IOCtl (driver
 * requests); the status bytes of every request are built from the state flags in one place each.
 */
#include <ctype.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Return codes and power statuses, as PortHandlerIO defines them. */
#define PH_SUCCESS            0
#define PH_INVALID_HANDLE    -1
#define PH_INVALID_PARAMETER -3
#define PH_NOT_SUPPORTED     -4
#define PH_INSUFFICIENT_MEMORY -7
#define PH_PORT_OPEN_FAILURE -15
#define PH_PORT_POWER_OFF    -17
#define POWER_UNKNOWN        -1
#define POWER_ONLINE          0
#define POWER_POWEROFF        4

#define DEFAULT_PORTS "ESDPRT001,ESDPRT002,COM1,COM2,USB001,USB002"

/* I/O control requests: read a string / a binary value by key. */
#define IOCTL_GET_BINARY 0x4007000A
#define IOCTL_GET_STRING 0x4007000B

/* State flags. Cover open and paper end make the printer offline. */
enum { ST_COVER = 1, ST_NEAREND = 2, ST_PAPEREND = 4, ST_DRAWER = 8, ST_OFF = 16, ST_DRAWER2 = 32, ST_CHECK = 64 };
static const char *state_names[] = { "coveropen", "nearend", "paperend", "draweropen", "off", "drawer2open", "check" };

/* Identification of the device: GS I n one-byte answers (n = 1 model, 2 type, 3 ROM version; the type
 * is the binary ID of "TM.PrinterID.2" too), the texts of GS I n (reply "_" text NUL) and of the
 * "TM.PrinterID.n" keys, and the device ID that GS I 36 answers (reply 3D 24 digits NUL). GS I 113 "1": the power-on notice is set already,
 * so the ST-EP4 initialization writes no factory setting (which would reset the device). */
static const unsigned char id_byte[4] = { 0, 0x20, 0x02, 0x01 };
static const struct { int n; const char *text; } id_text[] = {
	{ 65, "1.00" }, { 66, "STAND-IN" }, { 67, "ST-EP4" }, { 68, "SI0000001" },
	{ 69, "" }, { 112, "0" }, { 113, "1" },
};
#define DEVICE_ID "4"

#define RX_SIZE (1 << 18)
#define HOLD_SIZE 256
#define CUSTOM_MAX 16
#define STORE_MAX 16
#define NV_MAX 64
#define NV_CAPACITY 262144L

typedef struct device {
	char name[64];
	int state;                            /* state flags seen last */
	int asb;                              /* automatic status back mask (GS a n), 0: off */
	unsigned char rx[RX_SIZE];            /* answers waiting for CS_Read */
	int rx_len;
	unsigned char hold[HOLD_SIZE];        /* start of a command cut off at the end of a write */
	int hold_len;
	long skip;                            /* payload bytes still to pass over */
	int skip_to_nul;                      /* pass over the bytes up to a NUL */
	int custom_a[CUSTOM_MAX], custom_v[CUSTOM_MAX], n_custom; /* customized values (GS ( E) */
	unsigned char nv[NV_MAX][2];          /* key codes of the NV graphics defined (kept at power off) */
	long nv_size[NV_MAX];                 /* and the bytes each takes */
	int n_nv;
	int display;                          /* ESC = 2: the customer display takes the data */
	long display_skip;                    /* payload bytes of a display command still to come */
	int glyph_codes, glyph_y;             /* ESC & y c1 c2: characters still to come, bytes a column */
	struct scanner {                      /* the check scanner (check_*) */
		int ejected;                      /* the check of the state has been passed out */
		unsigned char *last;              /* packets of the last image */
		int last_len, n, id[STORE_MAX], len[STORE_MAX];
		unsigned char *img[STORE_MAX];    /* device memory: packets of the images by index */
	} scan;
	struct device *next;
} device;

/* A check is in the scanner: the state puts one in and it has not been passed out since. */
static int check_in(const device *d) { return (d->state & ST_CHECK) && !d->scan.ejected; }

#define HANDLE_MAGIC 0x43534D56
typedef struct { int magic; device *dev; } handle;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static device *devices = NULL;

/* ---- settings -------------------------------------------------------------------------------- */

static int parse_state(const char *s)
{
	int st = 0;
	while (*s) {
		char word[32];
		int n = 0;
		while (*s && !isalnum((unsigned char) *s)) s++;
		while (isalnum((unsigned char) *s)) {
			if (n < 31) word[n++] = (char) tolower((unsigned char) *s);
			s++;
		}
		word[n] = 0;
		for (int i = 0; i < 7; i++)
			if (strcmp(word, state_names[i]) == 0) st |= 1 << i;
	}
	return st;
}

static int read_state(void)
{
	const char *file = getenv("CSMIVOLIX_STATE_FILE");
	if (file && *file) {
		FILE *fp = fopen(file, "r");
		if (fp) {
			char buf[256];
			size_t n = fread(buf, 1, sizeof buf - 1, fp);
			fclose(fp);
			buf[n] = 0;
			return parse_state(buf);
		}
	}
	const char *s = getenv("CSMIVOLIX_STATE");
	return s ? parse_state(s) : 0;
}

static int port_exists(const char *name)
{
	const char *list = getenv("CSMIVOLIX_PORTS");
	if (!list || !*list) list = DEFAULT_PORTS;
	size_t len = strlen(name);
	while (*list) {
		while (*list == ',' || *list == ' ') list++;
		size_t n = strcspn(list, ", ");
		if (n == len && n > 0 && strncasecmp(list, name, n) == 0) return 1;
		list += n;
	}
	return 0;
}

/* The file that the setting var names, "{port}" in it replaced by the port name; 0 when it is unset. */
static int port_file(const char *var, const device *d, char *file, size_t size)
{
	const char *path = getenv(var);
	if (!path || !*path) return 0;
	const char *at = strstr(path, "{port}");
	if (at) snprintf(file, size, "%.*s%s%s", (int) (at - path), path, d->name, at + 6);
	else snprintf(file, size, "%s", path);
	return 1;
}

static void record_to(const char *var, const device *d, const unsigned char *p, int n)
{
	char file[1024];
	if (n <= 0 || !port_file(var, d, file, sizeof file)) return;
	FILE *fp = fopen(file, "ab");
	if (fp) {
		fwrite(p, 1, (size_t) n, fp);
		fclose(fp);
	}
}

/* UTF-16 string of the caller to ASCII. */
static void from_utf16(const uint16_t *s, int max_units, char *out, int size)
{
	int n = 0;
	for (int i = 0; s && i < max_units && s[i] && n < size - 1; i++)
		out[n++] = s[i] < 0x80 ? (char) s[i] : '?';
	out[n] = 0;
}

/* ---- status of the device -------------------------------------------------------------------- */

static int offline(int st) { return (st & (ST_COVER | ST_PAPEREND)) != 0; }

/* Paper roll sensor bits: near end (both bits of the pair), paper end. */
static unsigned char paper_bits(int st, unsigned char near, unsigned char end)
{
	return (unsigned char) ((st & (ST_NEAREND | ST_PAPEREND) ? near : 0) | (st & ST_PAPEREND ? end : 0));
}

/* DLE EOT n: printer, offline cause, error cause, paper roll sensor status. */
static unsigned char dle_eot(int st, int n)
{
	switch (n) {
	case 1: return (unsigned char) (0x12 | (st & ST_DRAWER ? 0x04 : 0) | (offline(st) ? 0x08 : 0));
	case 2: return (unsigned char) (0x12 | (st & ST_COVER ? 0x04 : 0) | (st & ST_PAPEREND ? 0x20 : 0));
	case 3: return 0x12;
	default: return (unsigned char) (0x12 | paper_bits(st, 0x0C, 0x60));
	}
}

static void reply(device *d, const void *p, int n)
{
	if (d->rx_len + n > RX_SIZE) return;
	memcpy(d->rx + d->rx_len, p, (size_t) n);
	d->rx_len += n;
}

/* Automatic status back: drawer pin 3, offline, cover; no errors; paper roll sensor; the second drawer
 * (bit 6 of the fourth byte, which the drawer service reads with multi-drawer detection). */
static void send_asb(device *d)
{
	int st = d->state;
	unsigned char asb[4] = {
		(unsigned char) (0x10 | (st & ST_DRAWER ? 0x04 : 0) | (offline(st) ? 0x08 : 0) | (st & ST_COVER ? 0x20 : 0)),
		0x00, paper_bits(st, 0x03, 0x0C), (unsigned char) ((st & ST_DRAWER2 ? 0x40 : 0x00) | check_in(d))
	};
	reply(d, asb, 4);
}

/* Power-on state: no ASB, nothing pending. */
static void reset_device(device *d)
{
	d->asb = 0;
	d->rx_len = d->hold_len = d->skip_to_nul = 0;
	d->display = d->glyph_codes = 0;
	d->display_skip = 0;
	d->skip = 0;
}

/* Takes the current state; a change is sent as ASB when its kind (GS a bits: 1 drawer, 2 offline,
 * 8 paper sensor) is enabled. Power coming back resets the device. */
static void refresh(device *d)
{
	int st = read_state(), old = d->state;
	if (st == old) return;
	d->state = st;
	if (st & ST_OFF) return;
	if (old & ST_OFF) {
		reset_device(d);
		return;
	}
	int kinds = ((st ^ old) & (ST_DRAWER | ST_DRAWER2) ? 1 : 0) | (offline(st) != offline(old) || ((st ^ old) & ST_COVER) ? 2 : 0)
		| ((st ^ old) & (ST_NEAREND | ST_PAPEREND) ? 8 : 0);
	if ((st ^ old) & ST_CHECK) d->scan.ejected = 0, kinds |= d->asb;
	if (d->asb & kinds) send_asb(d);
}

/* ---- check scanner ---------------------------------------------------------------------------- */

/*
 * The check scanner in the printer answers FS ( S pL pH fn [parameters] (pL + pH * 256 bytes from fn on):
 * '0' its functions "7tI" slip "," other NUL (48: check and card scanning; 13: device memory, sharpness,
 * binary transfer); '1' scan (type, side, color, format, x and y dpi in 2 bytes, threshold + 128,
 * sharpness, prescan, store, index in 2 bytes, clamp time in 2 bytes, read area, number of filter areas,
 * filter areas; an area is left, top, width, height in mm of the frame: left runs across from its left
 * edge (the check's bottom edge), top up from the end of the check (its right edge)); '2' index in 2
 * bytes: the image stored under it (0: the last image) again; '3' prescan: "7tP" NUL; '4' free device
 * memory "7tM" bytes NUL; '5' stored indexes "7tL" i,j,... NUL; '6' cancel (nothing is pending: it
 * answers at once).
 * An image goes as packets: "7tF" color,format,x dpi,y dpi,data bytes NUL, "7tS" width,height NUL, then
 * "7tD" data NUL ... "7tE" last data NUL with 256 data bytes a packet in hexadecimal digits; an error is
 * "7tX" '@' + error NUL (1 memory read, 3 cover open, 5 area, 6 no check, 9 memory full: the image
 * follows all the same). The image is of its own making: a frame of 128 x 256 dots at 200 dpi, a light
 * check (F0h) of 224 x 128 dots with three dark lines (20h) and a mid-gray box (80h) turned a quarter
 * clockwise (its left edge at the top, its bottom edge at the left), below it 32 lines dark (10h) without
 * paper, all in blocks of 8 dots. The read area keeps a part of the frame, the filter areas turn white;
 * monochrome dots are those darker than the threshold. Formats: 1 gray (a byte a dot),
 * 2 binary (uncompressed: monochrome a bit a dot, 1 black, rows in whole bytes; gray a byte a dot),
 * 3 TIFF (uncompressed; 1 bit BlackIsZero when monochrome, else 8 bit), 4 JPEG (baseline gray, each
 * 8 x 8 block one level). A scanned check passes
 * through the printer, and FF ejects a check: either is sent as ASB (bit 0 of the fourth byte).
 */
#define CHECK_W 224
#define FRAME_W 128
#define FRAME_H 256
#define MEMORY_SIZE (1 << 20)

typedef struct { unsigned char *p; int n, cap; } buf;

static void put(buf *b, const void *s, int n)
{
	if (b->n + n > b->cap) {
		b->cap = (b->n + n) * 2;
		b->p = realloc(b->p, (size_t) b->cap);
	}
	memcpy(b->p + b->n, s, (size_t) n);
	b->n += n;
}

static void put1(buf *b, int c) { unsigned char x = (unsigned char) c; put(b, &x, 1); }
static void put16(buf *b, int v) { put1(b, v & 0xFF); put1(b, (v >> 8) & 0xFF); }
static void put32(buf *b, int v) { put16(b, v & 0xFFFF); put16(b, (v >> 16) & 0xFFFF); }

static int mm_dots(int mm) { return mm * 2000 / 254; }

/* A dot of the frame: the check's dot x, y (y down from its top edge) is the frame's FRAME_W - 1 - y, x. */
static int frame_dot(int fx, int fy)
{
	int x = fy, y = FRAME_W - 1 - fx;
	if (x >= CHECK_W) return 0x10;
	if (x >= 16 && ((y >= 24 && y < 32 && x < 176) || (y >= 48 && y < 56 && x < 144) || (y >= 72 && y < 80 && x < 112)))
		return 0x20;
	if (y >= 88 && y < 112 && x >= 128 && x < 208) return 0x80;
	return 0xF0;
}

static void check_error(device *d, int error)
{
	unsigned char e[5] = { 0x37, 0x74, 'X', (unsigned char) ('@' + error), 0 };
	reply(d, e, 5);
}

static void check_eject(device *d)
{
	if (!check_in(d)) return;
	d->scan.ejected = 1;
	if (d->asb) send_asb(d);
}

static int check_find(const struct scanner *s, int id)
{
	for (int k = 0; k < s->n; k++)
		if (s->id[k] == id) return k;
	return -1;
}

static int check_free(const struct scanner *s)
{
	int used = 0;
	for (int k = 0; k < s->n; k++) used += s->len[k];
	return MEMORY_SIZE - used;
}

/* An area of the request (a: left, top, width, height in mm; "left" runs across from the frame's left
 * edge, "top" up from the end of the check) in dots of the frame: r[4]. */
static void area_dots(const unsigned char *a, int *r)
{
	r[2] = mm_dots(a[2]);
	r[3] = mm_dots(a[3]);
	r[0] = mm_dots(a[0]);
	r[1] = CHECK_W - mm_dots(a[1]) - r[3];
}

/* The dots of the read area (q: scan parameters) with the filter areas white; 0 when it is empty. */
static int scan_image(const unsigned char *q, int len, unsigned char *g, int *w, int *h)
{
	int r[4] = { 0, 0, FRAME_W, FRAME_H }, f[4];
	if (q[18] && q[19]) {
		area_dots(q + 16, r);
		if (r[0] < 0) r[2] += r[0], r[0] = 0;
		if (r[1] < 0) r[3] += r[1], r[1] = 0;
		if (r[0] + r[2] > FRAME_W) r[2] = FRAME_W - r[0];
		if (r[1] + r[3] > FRAME_H) r[3] = FRAME_H - r[1];
		if (r[2] <= 0 || r[3] <= 0) return 0;
	}
	*w = r[2];
	*h = r[3];
	for (int y = 0; y < *h; y++)
		for (int x = 0; x < *w; x++) {
			int dot = frame_dot(r[0] + x, r[1] + y);
			for (int i = 0; i < q[20] && 24 + 4 * i < len; i++) {
				area_dots(q + 21 + 4 * i, f);
				if (r[0] + x >= f[0] && r[0] + x < f[0] + f[2] && r[1] + y >= f[1] && r[1] + y < f[1] + f[3]) dot = 0xFF;
			}
			g[y * *w + x] = (unsigned char) dot;
		}
	return 1;
}

/* TIFF: 1 bit BlackIsZero (dots darker than thr black) or, with thr < 0, 8 bit gray. */
static void tiff(buf *o, const unsigned char *g, int w, int h, int thr)
{
	int stride = thr < 0 ? w : (w + 7) / 8;
	int tags[9][3] = { { 256, 4, w }, { 257, 4, h }, { 258, 3, thr < 0 ? 8 : 1 }, { 259, 3, 1 }, { 262, 3, 1 },
		{ 273, 4, 8 + 2 + 9 * 12 + 4 }, { 277, 3, 1 }, { 278, 4, h }, { 279, 4, stride * h } };
	put(o, "II*\0", 4);
	put32(o, 8);
	put16(o, 9);
	for (int i = 0; i < 9; i++) {
		put16(o, tags[i][0]);
		put16(o, tags[i][1]);
		put32(o, 1);
		if (tags[i][1] == 3) put16(o, tags[i][2]), put16(o, 0);
		else put32(o, tags[i][2]);
	}
	put32(o, 0);
	for (int y = 0; y < h; y++) {
		if (thr < 0) {
			put(o, g + y * w, w);
			continue;
		}
		for (int x = 0; x < w; x += 8) {
			int bits = 0;
			for (int k = 0; k < 8; k++)
				if (x + k < w && g[y * w + x + k] >= thr) bits |= 0x80 >> k;
			put1(o, bits);
		}
	}
}

static void put_bits(buf *o, unsigned *acc, int *cnt, int v, int n)
{
	while (n-- > 0) {
		*acc = (*acc << 1) | (unsigned) ((v >> n) & 1);
		if (++*cnt == 8) {
			put1(o, (int) *acc);
			if (*acc == 0xFF) put1(o, 0);
			*acc = 0;
			*cnt = 0;
		}
	}
}

/* Baseline gray JPEG whose 8 x 8 blocks each hold their mean level (only DC coefficients; all
 * quantizers 1; DC categories 0-11 coded in 4 bits, end of block in 1 bit). thr >= 0: monochrome. */
static void jpeg(buf *o, const unsigned char *g, int w, int h, int thr)
{
	static const unsigned char dht[] = {
		0xFF, 0xC4, 0, 31, 0x00, 0, 0, 0, 12, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11,
		0xFF, 0xC4, 0, 20, 0x10, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
	static const unsigned char sos[] = { 0xFF, 0xDA, 0, 8, 1, 1, 0x00, 0, 63, 0 };
	unsigned char sof[] = { 0xFF, 0xC0, 0, 11, 8, (unsigned char) (h >> 8), (unsigned char) h,
		(unsigned char) (w >> 8), (unsigned char) w, 1, 1, 0x11, 0 };
	unsigned acc = 0;
	int cnt = 0, prev = 0;
	put(o, "\xFF\xD8\xFF\xDB\x00\x43\x00", 7);
	for (int i = 0; i < 64; i++) put1(o, 1);
	put(o, sof, sizeof sof);
	put(o, dht, sizeof dht);
	put(o, sos, sizeof sos);
	for (int by = 0; by < (h + 7) / 8; by++)
		for (int bx = 0; bx < (w + 7) / 8; bx++) {
			int sum = 0, cat = 0;
			for (int y = 0; y < 8; y++)
				for (int x = 0; x < 8; x++) {
					int px = bx * 8 + x < w ? bx * 8 + x : w - 1, py = by * 8 + y < h ? by * 8 + y : h - 1;
					int v = g[py * w + px];
					sum += thr < 0 ? v : (v < thr ? 0 : 255);
				}
			int dc = (sum + 32) / 64 * 8 - 1024, diff = dc - prev;
			prev = dc;
			while ((diff < 0 ? -diff : diff) >> cat) cat++;
			put_bits(o, &acc, &cnt, cat, 4);
			put_bits(o, &acc, &cnt, diff < 0 ? diff + (1 << cat) - 1 : diff, cat);
			put_bits(o, &acc, &cnt, 0, 1);
		}
	if (cnt) put_bits(o, &acc, &cnt, 0xFF, 8 - cnt);
	put(o, "\xFF\xD9", 2);
}

/* Scans the check: the packets of the image go out, into the device memory when asked (q[11]), and
 * are kept as the last image; then the check has passed through. */
static void check_scan(device *d, const unsigned char *q, int len)
{
	static unsigned char g[FRAME_W * FRAME_H];
	struct scanner *s = &d->scan;
	int w, h, mono = q[2] == 1, thr = q[8];
	char head[64];
	buf data = { 0 }, out = { 0 };
	if ((d->state & ST_COVER) || !check_in(d) || !scan_image(q, len, g, &w, &h)) {
		check_error(d, (d->state & ST_COVER) ? 3 : !check_in(d) ? 6 : 5);
		return;
	}
	if (q[3] == 1 || (q[3] == 2 && !mono))
		for (int i = 0; i < w * h; i++) put1(&data, mono ? (g[i] < thr ? 0 : 255) : g[i]);
	else if (q[3] == 2)
		for (int y = 0; y < h; y++)
			for (int x = 0; x < w; x += 8) {
				int bits = 0;
				for (int k = 0; k < 8; k++)
					if (x + k < w && g[y * w + x + k] < thr) bits |= 0x80 >> k;
				put1(&data, bits);
			}
	else if (q[3] == 3) tiff(&data, g, w, h, mono ? thr : -1);
	else jpeg(&data, g, w, h, mono ? thr : -1);
	put(&out, head, snprintf(head, sizeof head, "7tF%d,%d,%d,%d,%d", q[2], q[3], q[4] | q[5] << 8, q[6] | q[7] << 8, data.n) + 1);
	put(&out, head, snprintf(head, sizeof head, "7tS%d,%d", w, h) + 1);
	for (int i = 0; i == 0 || i < data.n; i += 256) {
		put(&out, i + 256 >= data.n ? "7tE" : "7tD", 3);
		for (int j = i; j < i + 256 && j < data.n; j++) put(&out, head, snprintf(head, sizeof head, "%02X", data.p[j]));
		put1(&out, 0);
	}
	free(data.p);
	if (q[11]) {
		int id = q[12] | q[13] << 8, k = check_find(s, id);
		if ((k < 0 && s->n == STORE_MAX) || check_free(s) + (k < 0 ? 0 : s->len[k]) < out.n) check_error(d, 9);
		else {
			if (k < 0) k = s->n++, s->id[k] = id, s->img[k] = NULL;
			s->img[k] = realloc(s->img[k], (size_t) out.n);
			memcpy(s->img[k], out.p, (size_t) out.n);
			s->len[k] = out.n;
		}
	}
	reply(d, out.p, out.n);
	free(s->last);
	s->last = out.p;
	s->last_len = out.n;
	check_eject(d);
}

/* FS ( S pL pH fn ...: returns the bytes it takes, 0 while it is cut off. */
static int check_request(device *d, const unsigned char *p, int n)
{
	int len = p[3] + p[4] * 256, k;
	const unsigned char *q = p + 6;
	struct scanner *s = &d->scan;
	char text[16 + STORE_MAX * 6];
	if (n < 5 + len) return 0;
	switch (len > 0 ? p[5] : 0) {
	case '0':
		reply(d, "7tI48,13", 9);
		break;
	case '1':
		if (len > 21) check_scan(d, q, len - 1);
		break;
	case '2':
		k = len > 2 ? check_find(s, q[0] | q[1] << 8) : -1;
		if (len > 2 && (q[0] | q[1]) == 0 && s->last) reply(d, s->last, s->last_len);
		else if (k >= 0) reply(d, s->img[k], s->len[k]);
		else check_error(d, 1);
		break;
	case '3':
		if (check_in(d)) reply(d, "7tP", 4);
		else check_error(d, 6);
		break;
	case '4':
		reply(d, text, snprintf(text, sizeof text, "7tM%d", check_free(s)) + 1);
		break;
	case '5':
		k = snprintf(text, sizeof text, "7tL");
		for (int i = 0; i < s->n; i++) k += snprintf(text + k, sizeof text - k, i ? ",%d" : "%d", s->id[i]);
		reply(d, text, k + 1);
		break;
	}
	return 5 + len;
}

/* ---- requests written to the device ---------------------------------------------------------- */

static void gs_i(device *d, int n)
{
	if (n >= 1 && n <= 3) {
		reply(d, &id_byte[n], 1);
		return;
	}
	if (n == 36) {
		reply(d, "\x3D\x24" DEVICE_ID, (int) sizeof DEVICE_ID + 2);
		return;
	}
	for (size_t i = 0; i < sizeof id_text / sizeof id_text[0]; i++) {
		if (id_text[i].n == n) {
			reply(d, "_", 1);
			reply(d, id_text[i].text, (int) strlen(id_text[i].text) + 1);
		}
	}
}

static int custom_index(device *d, int a)
{
	for (int i = 0; i < d->n_custom; i++)
		if (d->custom_a[i] == a) return i;
	return -1;
}

/* GS ( E fn ...: 5 set customized values (a n1 n2)..., 6 transmit customized values a... (answers
 * 37 27 "a" 1F "value" 00; value 1 when never set). */
static void gs_paren_e(device *d, const unsigned char *q, int len)
{
	if (len >= 1 && q[0] == 5) {
		for (int i = 1; i + 2 < len; i += 3) {
			int k = custom_index(d, q[i]);
			if (k < 0 && d->n_custom < CUSTOM_MAX) k = d->n_custom++;
			if (k < 0) break;
			d->custom_a[k] = q[i];
			d->custom_v[k] = q[i + 1] | q[i + 2] << 8;
		}
	} else if (len >= 1 && q[0] == 6) {
		for (int i = 1; i < len; i++) {
			int k = custom_index(d, q[i]);
			char text[32];
			int n = snprintf(text, sizeof text, "\x37\x27%d\x1F%d", q[i], k < 0 ? 1 : d->custom_v[k]);
			reply(d, text, n + 1);
		}
	}
}

/* NV graphics (GS ( L and GS 8 L, m 30h; q the first len bytes of a payload of size bytes): fn 67 and 68
 * define the image of key code kc1 kc2, fn 66 deletes it, fn 65 "CLR" deletes all, fn 64 "KC" answers
 * the key codes defined (37 72 40 kc1 kc2 ... NUL), fn 3 the free capacity (37 33 digits NUL). */
static void nv_graphics(device *d, const unsigned char *q, int len, long size)
{
	if (len < 2 || q[0] != 0x30) return;
	int fn = q[1], at = fn == 66 ? 2 : 3;
	if (fn == 3 || fn == 51) {
		long used = 0;
		char text[32];
		for (int i = 0; i < d->n_nv; i++) used += d->nv_size[i];
		int n = snprintf(text, sizeof text, "\x37\x33%ld", NV_CAPACITY - used);
		reply(d, text, n + 1);
	} else if (len < 4) {
		return;
	} else if (fn == 64 && q[2] == 'K' && q[3] == 'C') {
		reply(d, "\x37\x72\x40", 3);
		for (int i = 0; i < d->n_nv; i++) reply(d, d->nv[i], 2);
		reply(d, "", 1);
	} else if (fn == 65 && len >= 5 && memcmp(q + 2, "CLR", 3) == 0) {
		d->n_nv = 0;
	} else if (fn == 66 || ((fn == 67 || fn == 68) && len >= 5)) {
		for (int i = 0; i < d->n_nv; i++)
			if (memcmp(d->nv[i], q + at, 2) == 0) {
				d->n_nv--;
				memmove(d->nv[i], d->nv[d->n_nv], 2);
				d->nv_size[i] = d->nv_size[d->n_nv];
			}
		if (fn != 66 && d->n_nv < NV_MAX) {
			memcpy(d->nv[d->n_nv], q + at, 2);
			d->nv_size[d->n_nv++] = size;
		}
	}
}

/* Number of parameter bytes of ESC x, GS x and FS x commands that need no special handling. */
static int params(unsigned char x, const char *one, const char *two)
{
	if (x && strchr(one, x)) return 1;
	if (x && strchr(two, x)) return 2;
	return 0;
}

/*
 * The customer display, which hangs on the printer (or stands on its own port): ESC = n selects who
 * takes the data (bit 0 the printer, bit 1 the display). While the display alone is selected the
 * bytes (ESC = 2 first) are its data, not requests to the printer, and are appended to
 * CSMIVOLIX_DISPLAY_RECORD.
 * The payloads of US ( fn pL pH ... and ESC & y c1 c2 [x d1...d(y*x)]... are taken whole, so their
 * bytes are not read as ESC = n. Returns the bytes taken, 0 when a command is cut off.
 */
static int display(device *d, const unsigned char *p, int n)
{
	int len = 1;
	if (d->display_skip > 0) {
		len = d->display_skip < n ? (int) d->display_skip : n;
		d->display_skip -= len;
	} else if (d->glyph_codes > 0) {
		d->display_skip = (long) d->glyph_y * p[0];
		d->glyph_codes--;
	} else if (p[0] == 0x1B && (n < 2 || p[1] == '=')) {
		if (n < 3) return 0;
		d->display = (p[2] & 3) == 2;
		len = 3;
	} else if (p[0] == 0x1B && p[1] == '&') {
		if (n < 5) return 0;
		d->glyph_y = p[2];
		d->glyph_codes = p[4] >= p[3] ? p[4] - p[3] + 1 : 0;
		len = 5;
	} else if (p[0] == 0x1F && (n < 2 || p[1] == '(')) {
		if (n < 5) return 0;
		d->display_skip = p[3] + p[4] * 256;
		len = 5;
	} else {
		while (len < n && p[len] != 0x1B && p[len] != 0x1F) len++;
	}
	if (d->display)
		record_to("CSMIVOLIX_DISPLAY_RECORD", d, p, len);
	return len;
}

/*
 * The request dispatcher: handles the one command at p (n bytes available) and returns the number of
 * bytes it takes, or 0 when the command is cut off. Payloads of images, barcodes and function
 * commands are passed over (d->skip), so their bytes are not read as requests. Text and unknown
 * bytes take one byte.
 */
static int dispatch(device *d, const unsigned char *p, int n)
{
	int len;
	if (d->display || (p[0] == 0x1B && (n < 2 || p[1] == '=')))
		return display(d, p, n);
	switch (p[0]) {
	case 0x10:                                          /* DLE: real-time requests */
		if (n < 3) return 0;
		if (p[1] == 0x04) {                             /* DLE EOT n: one status byte */
			if (p[2] >= 1 && p[2] <= 4) {
				unsigned char b = dle_eot(d->state, p[2]);
				reply(d, &b, 1);
			}
			return 3;
		}
		if (p[1] == 0x14) return n < 5 ? 0 : 5;         /* DLE DC4 1 m t: drawer kick */
		return 1;
	case 0x1B:                                          /* ESC */
		if (n < 2) return 0;
		switch (p[1]) {
		case '*':                                       /* ESC * m nL nH: bit image */
			if (n < 5) return 0;
			d->skip = (long) (p[3] + p[4] * 256) * (p[2] >= 32 ? 3 : 1);
			return 5;
		case '(':                                       /* ESC ( fn pL pH ... */
			if (n < 5) return 0;
			d->skip = p[3] + p[4] * 256;
			return 5;
		case 'D':                                       /* ESC D n1 ... NUL */
			d->skip_to_nul = 1;
			return 2;
		case 'W':                                       /* ESC W: print area in page mode */
			return n < 10 ? 0 : 10;
		case 'p':                                       /* ESC p m t1 t2: drawer kick */
			return n < 5 ? 0 : 5;
		default:                                        /* ESC = n selects printer / display */
			len = 2 + params(p[1], " !%-3=?EGJKMRTUVadertu{", "$\\cfB");
			return n < len ? 0 : len;
		}
	case 0x1D:                                          /* GS */
		if (n < 3) return 0;
		switch (p[1]) {
		case 'I':                                       /* GS I n: identification */
			gs_i(d, p[2]);
			return 3;
		case 'r':                                       /* GS r 1: paper sensor status */
			if (p[2] == 1) {
				unsigned char b = paper_bits(d->state, 0x03, 0x0C);
				reply(d, &b, 1);
			}
			return 3;
		case 'a':                                       /* GS a n: automatic status back */
			d->asb = p[2];
			if (d->asb) send_asb(d);
			return 3;
		case '(':                                       /* GS ( fn pL pH ... */
			if (n < 5) return 0;
			len = p[3] + p[4] * 256;
			if (p[2] == 'E' && len <= HOLD_SIZE - 5) {
				if (n < 5 + len) return 0;
				gs_paren_e(d, p + 5, len);
				return 5 + len;
			}
			if (p[2] == 'L') {
				int head = len < 5 ? len : 5;
				if (n < 5 + head) return 0;
				nv_graphics(d, p + 5, head, len);
				d->skip = len - head;
				return 5 + head;
			}
			d->skip = len;
			return 5;
		case '8':                                       /* GS 8 L p1 p2 p3 p4: graphics */
			if (p[2] != 'L') return 3;
			if (n < 7) return 0;
			{
				long size = (long) p[3] | (long) p[4] << 8 | (long) p[5] << 16 | (long) p[6] << 24;
				len = size < 5 ? (int) size : 5;
				if (n < 7 + len) return 0;
				nv_graphics(d, p + 7, len, size);
				d->skip = size - len;
			}
			return 7 + len;
		case 'v':                                       /* GS v 0 m xL xH yL yH: raster image */
			if (n < 8) return 0;
			d->skip = (long) (p[4] + p[5] * 256) * (p[6] + p[7] * 256);
			return 8;
		case '*':                                       /* GS * x y: downloaded image */
			if (n < 4) return 0;
			d->skip = (long) p[2] * p[3] * 8;
			return 4;
		case 'k':                                       /* GS k m: barcode */
			if (p[2] <= 6) {
				d->skip_to_nul = 1;
				return 3;
			}
			if (n < 4) return 0;
			d->skip = p[3];
			return 4;
		case 'V':                                       /* GS V m [n]: cut */
			len = (p[2] == 65 || p[2] == 66 || p[2] >= 97) ? 4 : 3;
			return n < len ? 0 : len;
		default:
			len = 2 + params(p[1], "!/BEHTZbfhjw", "$LPW\\^");
			return n < len ? 0 : len;
		}
	case 0x1C:                                          /* FS */
		if (n < 2) return 0;
		if (p[1] == '(') {                              /* FS ( fn pL pH ... */
			if (n < 5) return 0;
			if (p[2] == 'S') return check_request(d, p, n);
			d->skip = p[3] + p[4] * 256;
			return 5;
		}
		len = 2 + params(p[1], "!-", "p");
		return n < len ? 0 : len;
	case 0x0C:                                          /* FF: ejects the check */
		check_eject(d);
		return 1;
	default:
		return 1;
	}
}

/* Takes written bytes; a command cut off at the end waits in d->hold for the next write. */
static void feed(device *d, const unsigned char *p, int n)
{
	while (n > 0) {
		if (d->skip > 0) {
			long k = d->skip < n ? d->skip : n;
			d->skip -= k;
			p += k;
			n -= (int) k;
		} else if (d->skip_to_nul) {
			const unsigned char *z = memchr(p, 0, (size_t) n);
			if (!z) return;
			d->skip_to_nul = 0;
			n -= (int) (z + 1 - p);
			p = z + 1;
		} else if (d->hold_len > 0) {
			int held = d->hold_len, k = n < HOLD_SIZE - held ? n : HOLD_SIZE - held;
			memcpy(d->hold + held, p, (size_t) k);
			int used = dispatch(d, d->hold, held + k);
			if (used == 0 && held + k < HOLD_SIZE) {
				d->hold_len = held + k;
				return;
			}
			if (used == 0) used = 1;
			if (used < held) {
				memmove(d->hold, d->hold + used, (size_t) (held - used));
				d->hold_len = held - used;
			} else {
				d->hold_len = 0;
				p += used - held;
				n -= used - held;
			}
		} else {
			int used = dispatch(d, p, n);
			if (used == 0) {
				memcpy(d->hold, p, (size_t) n);
				d->hold_len = n;
				return;
			}
			p += used;
			n -= used;
		}
	}
}

/* ---- scanner --------------------------------------------------------------------------------- */

/* A scanner on the port sends what is scanned: when the file that CSMIVOLIX_SCAN names ("{port}" in it
 * is replaced by the port name) exists and is not empty, its bytes (frames: head, label, term) become
 * read data and the file is removed, so each scan is read once. Write the file after enabling the
 * scanner; a scanner that is off reads nothing. */
static void scan_input(device *d)
{
	char file[1024];
	unsigned char buf[RX_SIZE];
	if (!port_file("CSMIVOLIX_SCAN", d, file, sizeof file)) return;
	FILE *fp = fopen(file, "rb");
	if (!fp) return;
	int n = (int) fread(buf, 1, (size_t) (RX_SIZE - d->rx_len), fp);
	fclose(fp);
	if (n <= 0) return;
	reply(d, buf, n);
	remove(file);
}

/* ---- the module's functions ------------------------------------------------------------------ */

static device *get_device(void *h)
{
	handle *hd = (handle *) h;
	return (hd && hd->magic == HANDLE_MAGIC) ? hd->dev : NULL;
}

int CS_Open(const uint16_t *url, const uint16_t *port, int type, void **out)
{
	char name[64];
	(void) url;
	(void) type;
	if (!out) return PH_INVALID_PARAMETER;
	*out = NULL;
	from_utf16(port, 63, name, sizeof name);
	pthread_mutex_lock(&lock);
	if (!port_exists(name)) {
		pthread_mutex_unlock(&lock);
		return PH_PORT_OPEN_FAILURE;
	}
	device *d = devices;
	while (d && strcasecmp(d->name, name) != 0) d = d->next;
	if (!d) {
		d = calloc(1, sizeof *d);
		snprintf(d->name, sizeof d->name, "%s", name);
		d->next = devices;
		devices = d;
		reset_device(d);
		d->state = read_state();
	}
	handle *hd = malloc(sizeof *hd);
	hd->magic = HANDLE_MAGIC;
	hd->dev = d;
	*out = hd;
	pthread_mutex_unlock(&lock);
	return PH_SUCCESS;
}

int CS_Close(void *h)
{
	pthread_mutex_lock(&lock);
	if (!get_device(h)) {
		pthread_mutex_unlock(&lock);
		return PH_INVALID_HANDLE;
	}
	((handle *) h)->magic = 0;
	free(h);
	pthread_mutex_unlock(&lock);
	return PH_SUCCESS;
}

int CS_Write(void *h, const unsigned char *data, int bytes, int timeout, int *written)
{
	int rc = PH_SUCCESS;
	(void) timeout;
	if (written) *written = 0;
	pthread_mutex_lock(&lock);
	device *d = get_device(h);
	if (!d) rc = PH_INVALID_HANDLE;
	else if (!data || bytes < 0) rc = PH_INVALID_PARAMETER;
	else {
		refresh(d);
		if (d->state & ST_OFF) rc = PH_PORT_POWER_OFF;
		else {
			record_to("CSMIVOLIX_RECORD", d, data, bytes);
			feed(d, data, bytes);
			if (written) *written = bytes;
		}
	}
	pthread_mutex_unlock(&lock);
	return rc;
}

int CS_Read(void *h, unsigned char *area, int bytes, int *received)
{
	int n = 0;
	if (received) *received = 0;
	pthread_mutex_lock(&lock);
	device *d = get_device(h);
	if (!d) {
		pthread_mutex_unlock(&lock);
		return PH_INVALID_HANDLE;
	}
	refresh(d);
	if (!(d->state & ST_OFF) && area && bytes > 0) {
		scan_input(d);
		n = d->rx_len < bytes ? d->rx_len : bytes;
		memcpy(area, d->rx, (size_t) n);
		memmove(d->rx, d->rx + n, (size_t) (d->rx_len - n));
		d->rx_len -= n;
	}
	if (received) *received = n;
	pthread_mutex_unlock(&lock);
	return PH_SUCCESS;
}

int CS_Clear(void *h)
{
	pthread_mutex_lock(&lock);
	device *d = get_device(h);
	if (d) d->rx_len = 0;
	pthread_mutex_unlock(&lock);
	return d ? PH_SUCCESS : PH_INVALID_HANDLE;
}

/* Driver requests: the printer ID keys "TM.PrinterID.n" (UTF-16LE, NUL-terminated) answer the text of
 * GS I n as UTF-16LE with a NUL, or for IOCTL_GET_BINARY and n = 2 the type ID in 4 bytes; setting
 * requests are accepted. */
int CS_IOCtl(void *h, int id, const unsigned char *send, int send_bytes, unsigned char *recv, int recv_bytes, int *received)
{
	int rc = PH_SUCCESS;
	if (received) *received = 0;
	pthread_mutex_lock(&lock);
	device *d = get_device(h);
	if (!d) rc = PH_INVALID_HANDLE;
	else if (refresh(d), d->state & ST_OFF) rc = PH_PORT_POWER_OFF;
	else if (id == IOCTL_GET_STRING || id == IOCTL_GET_BINARY) {
		char key[64];
		from_utf16((const uint16_t *) send, send ? send_bytes / 2 : 0, key, sizeof key);
		int n = strncmp(key, "TM.PrinterID.", 13) == 0 ? atoi(key + 13) : -1;
		const char *text = NULL;
		for (size_t i = 0; i < sizeof id_text / sizeof id_text[0]; i++)
			if (id_text[i].n == n) text = id_text[i].text;
		if (id == IOCTL_GET_BINARY && n == 2) {
			if (!recv || recv_bytes < 4) rc = PH_INSUFFICIENT_MEMORY;
			else {
				recv[0] = id_byte[2];
				recv[1] = recv[2] = recv[3] = 0;
				if (received) *received = 4;
			}
		} else if (id == IOCTL_GET_STRING && text) {
			int len = (int) strlen(text) + 1;
			if (!recv || recv_bytes < len * 2) rc = PH_INSUFFICIENT_MEMORY;
			else {
				for (int i = 0; i < len; i++) {
					recv[2 * i] = (unsigned char) text[i];
					recv[2 * i + 1] = 0;
				}
				if (received) *received = len * 2;
			}
		} else rc = PH_NOT_SUPPORTED;
	} else if ((id & 0xFFFFFF00) != 0x60070000) rc = PH_NOT_SUPPORTED;
	pthread_mutex_unlock(&lock);
	return rc;
}

int CS_GetProperty(void *h, int id, int64_t *value)
{
	(void) id;
	if (value) *value = 0;
	return get_device(h) ? PH_SUCCESS : PH_INVALID_HANDLE;
}

int CS_SetProperty(void *h, int behavior, int id, int64_t value)
{
	(void) behavior;
	(void) id;
	(void) value;
	return get_device(h) ? PH_SUCCESS : PH_INVALID_HANDLE;
}

int CS_GetCapability(void *h, int id, int64_t *value)
{
	return CS_GetProperty(h, id, value);
}

/* Capability 21 (power status reporting): bits 0-2, advanced reporting. */
int CS_GetPortCapability(const uint16_t *url, const uint16_t *port, int id, int type, int *value)
{
	(void) url;
	(void) port;
	(void) type;
	if (value) *value = (id == 21) ? 0x07 : 0;
	return PH_SUCCESS;
}

/* Resets the device to its power-on state. */
int CS_ResetDevice(void *h, int behavior)
{
	(void) behavior;
	pthread_mutex_lock(&lock);
	device *d = get_device(h);
	if (d) reset_device(d);
	pthread_mutex_unlock(&lock);
	return d ? PH_SUCCESS : PH_INVALID_HANDLE;
}

int CS_CheckEPurasPowerStatus(void *h)
{
	int status = POWER_UNKNOWN;
	pthread_mutex_lock(&lock);
	device *d = get_device(h);
	if (d) {
		refresh(d);
		status = (d->state & ST_OFF) ? POWER_POWEROFF : POWER_ONLINE;
	}
	pthread_mutex_unlock(&lock);
	return status;
}
