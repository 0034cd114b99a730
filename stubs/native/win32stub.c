/*
 * Stand-in for the Windows system libraries that Mono lacks here: the shell32, user32 and
 * kernel32 entry points the program calls. App.config maps those DLL names to this library.
 * Icons come back as blank icons made by libgdiplus, file type names are made from the
 * extension, recycling moves files into ~/.local/share/Trash/files, and drives report their
 * type and volume name from the file system. Strings arrive as UTF-8, as Mono passes them.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>
#include <limits.h>
#include <sys/stat.h>

extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, unsigned char *scan0, void **bitmap);
extern int GdipCreateHICONFromBitmap(void *bitmap, void **hicon);
extern int GdipDisposeImage(void *image);

#define PIXEL_FORMAT_32BPP_ARGB 0x26200A
#define SHGFI_ICON 0x100
#define SHGFI_TYPENAME 0x400
#define SHGFI_SMALLICON 0x1
#define FILE_ATTRIBUTE_DIRECTORY 0x10
#define FO_DELETE 3
#define DRIVE_NO_ROOT_DIR 1
#define DRIVE_FIXED 3

typedef struct {
	void *hIcon;
	int32_t iIcon;
	uint32_t dwAttributes;
	char szDisplayName[260];
	char szTypeName[80];
} SHFILEINFO;

typedef struct {
	void *hwnd;
	uint32_t wFunc;
	const char *pFrom;
	const char *pTo;
	uint16_t fFlags;
	int32_t fAnyOperationsAborted;
	void *hNameMappings;
	const char *lpszProgressTitle;
} SHFILEOPSTRUCT;

static void *blank_icon(int size)
{
	void *bitmap = NULL, *icon = NULL;
	if (GdipCreateBitmapFromScan0(size, size, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap) != 0)
		return NULL;
	GdipCreateHICONFromBitmap(bitmap, &icon);
	GdipDisposeImage(bitmap);
	return icon;
}

static void native_path(const char *path, char *out, size_t size)
{
	size_t i;
	snprintf(out, size, "%s", path);
	for (i = 0; out[i]; i++)
		if (out[i] == '\\')
			out[i] = '/';
}

intptr_t SHGetFileInfo(const char *path, uint32_t attributes, SHFILEINFO *info, uint32_t size, uint32_t flags)
{
	const char *name = strrchr(path, '\\') ? strrchr(path, '\\') + 1 : path;
	const char *ext;
	size_t i;

	if (strrchr(name, '/'))
		name = strrchr(name, '/') + 1;
	snprintf(info->szDisplayName, sizeof(info->szDisplayName), "%s", name);
	if (flags & SHGFI_ICON)
		info->hIcon = blank_icon((flags & SHGFI_SMALLICON) ? 16 : 32);
	if (flags & SHGFI_TYPENAME) {
		ext = strrchr(name, '.');
		if (attributes & FILE_ATTRIBUTE_DIRECTORY)
			snprintf(info->szTypeName, sizeof(info->szTypeName), "File Folder");
		else if (ext == NULL || ext[1] == '\0')
			snprintf(info->szTypeName, sizeof(info->szTypeName), "File");
		else {
			snprintf(info->szTypeName, sizeof(info->szTypeName), "%s File", ext + 1);
			for (i = 0; info->szTypeName[i] != ' '; i++)
				info->szTypeName[i] = toupper((unsigned char)info->szTypeName[i]);
		}
	}
	return 1;
}

uint32_t ExtractIconEx(const char *file, int32_t index, void **large, void **small, uint32_t count)
{
	if (index < 0 || count == 0)
		return 0;
	if (large)
		large[0] = blank_icon(32);
	if (small)
		small[0] = blank_icon(16);
	return 1;
}

int32_t DestroyIcon(void *icon)
{
	return GdipDisposeImage(icon) == 0;
}

int32_t SetForegroundWindow(void *window)
{
	return 1;
}

/* Moves each file of the double-NUL-terminated list into the trash folder in the user's home. */
int32_t SHFileOperation(SHFILEOPSTRUCT *op)
{
	char trash[PATH_MAX], from[PATH_MAX], target[PATH_MAX + 16];
	const char *p, *home = getenv("HOME"), *name;
	struct stat st;
	int n;

	if (op->wFunc != FO_DELETE || home == NULL)
		return 1;
	snprintf(trash, sizeof(trash), "%s/.local/share", home);
	mkdir(trash, 0755);
	strncat(trash, "/Trash", sizeof(trash) - strlen(trash) - 1);
	mkdir(trash, 0755);
	strncat(trash, "/files", sizeof(trash) - strlen(trash) - 1);
	mkdir(trash, 0755);

	for (p = op->pFrom; *p; p += strlen(p) + 1) {
		native_path(p, from, sizeof(from));
		name = strrchr(from, '/') ? strrchr(from, '/') + 1 : from;
		snprintf(target, sizeof(target), "%s/%s", trash, name);
		for (n = 2; stat(target, &st) == 0; n++)
			snprintf(target, sizeof(target), "%s/%s.%d", trash, name, n);
		if (rename(from, target) != 0)
			return 2;
	}
	return 0;
}

uint32_t GetDriveType(const char *root)
{
	char path[PATH_MAX];
	struct stat st;
	native_path(root, path, sizeof(path));
	return stat(path, &st) == 0 && S_ISDIR(st.st_mode) ? DRIVE_FIXED : DRIVE_NO_ROOT_DIR;
}

/* The volume name is the folder's own name ("System" for the root); the file system type comes
 * from /proc/mounts. */
int32_t GetVolumeInformation(const char *root, char *volumeName, int32_t volumeNameSize, uint32_t *serialNumber,
	uint32_t *maxComponentLength, uint32_t *fileSystemFlags, char *fileSystemName, int32_t fileSystemNameSize)
{
	char path[PATH_MAX], device[PATH_MAX], mountPoint[PATH_MAX], type[64];
	const char *name;
	struct stat st;
	FILE *mounts;
	size_t len;

	native_path(root, path, sizeof(path));
	len = strlen(path);
	if (len > 1 && path[len - 1] == '/')
		path[len - 1] = '\0';
	if (stat(path, &st) != 0 || !S_ISDIR(st.st_mode))
		return 0;
	name = strcmp(path, "/") == 0 ? "System" : (strrchr(path, '/') ? strrchr(path, '/') + 1 : path);
	snprintf(volumeName, volumeNameSize, "%s", name);
	snprintf(fileSystemName, fileSystemNameSize, "unknown");
	mounts = fopen("/proc/mounts", "r");
	if (mounts) {
		while (fscanf(mounts, "%4095s %4095s %63s %*[^\n]", device, mountPoint, type) == 3)
			if (strcmp(mountPoint, path) == 0)
				snprintf(fileSystemName, fileSystemNameSize, "%s", type);
		fclose(mounts);
	}
	*serialNumber = (uint32_t)st.st_dev;
	*maxComponentLength = 255;
	*fileSystemFlags = 0;
	return 1;
}
