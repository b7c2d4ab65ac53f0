/*
 * Stand-in for kernel32.dll, only the two calls of SetupPOS's DiskDriveHandler (the electronic
 * journal pages): GetDiskFreeSpaceEx and GetDriveTypeA, answered with statvfs/statfs on this
 * machine. A path that starts with a drive ("C:\...") is taken without it, as MONO_IOMAP=all
 * does, and '\' becomes '/'. Mono maps [DllImport("kernel32.dll")] to libkernel32.so (only
 * CopyMemory and the like are mapped elsewhere by /etc/mono/config).
 */
#include <stdint.h>
#include <string.h>
#include <sys/statfs.h>
#include <sys/statvfs.h>

#define DRIVE_UNKNOWN     0
#define DRIVE_NO_ROOT_DIR 1
#define DRIVE_REMOVABLE   2
#define DRIVE_FIXED       3
#define DRIVE_REMOTE      4
#define DRIVE_CDROM       5
#define DRIVE_RAMDISK     6

static void to_unix_path(const char *path, char *out, size_t size)
{
	size_t i = 0;
	if (path == NULL) {
		path = "/";
	}
	if (path[0] != '\0' && path[1] == ':') {
		path += 2;
	}
	for (; *path != '\0' && i + 1 < size; path++) {
		out[i++] = (*path == '\\') ? '/' : *path;
	}
	if (i == 0) {
		out[i++] = '/';
	}
	out[i] = '\0';
}

/* Bytes free for this user, total, and free in all; returns 0 (FALSE) when the path is not there. */
int GetDiskFreeSpaceEx(const char *directory, uint64_t *free_available, uint64_t *total, uint64_t *total_free)
{
	char path[4096];
	struct statvfs st;
	to_unix_path(directory, path, sizeof(path));
	if (statvfs(path, &st) != 0) {
		return 0;
	}
	if (free_available != NULL) *free_available = (uint64_t)st.f_bavail * st.f_frsize;
	if (total != NULL) *total = (uint64_t)st.f_blocks * st.f_frsize;
	if (total_free != NULL) *total_free = (uint64_t)st.f_bfree * st.f_frsize;
	return 1;
}

/* The kind of file system the path is on: RAM (tmpfs, ramfs), remote (NFS, SMB), CD (ISO 9660),
 * unknown for file systems without blocks (proc, sysfs, ...), else fixed. */
int GetDriveTypeA(const char *root)
{
	char path[4096];
	struct statfs st;
	to_unix_path(root, path, sizeof(path));
	if (statfs(path, &st) != 0) {
		return DRIVE_NO_ROOT_DIR;
	}
	switch ((unsigned long)st.f_type) {
	case 0x01021994UL: case 0x858458f6UL:
		return DRIVE_RAMDISK;
	case 0x6969UL: case 0x517bUL: case 0xff534d42UL: case 0xfe534d42UL:
		return DRIVE_REMOTE;
	case 0x9660UL:
		return DRIVE_CDROM;
	}
	return (st.f_blocks == 0) ? DRIVE_UNKNOWN : DRIVE_FIXED;
}
