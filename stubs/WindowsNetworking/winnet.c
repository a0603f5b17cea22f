/*
 * Stand-in for Windows networking (netapi32 and mpr), built by the build with gcc into Netapi32.dll.so
 * and mpr.dll.so, which .NET loads for [DllImport("Netapi32.dll")] and [DllImport("mpr.dll")] on Linux.
 * This machine is the whole network: server enumeration gives its name; its shares are the folders
 * under the shares root, as disk shares, plus IPC$; one account is accepted; a connection's access
 * name is the share's local folder. The settings are read from WindowsNetworking.conf beside this
 * library, one "Name=value" a line: SharesRoot, User, Password. Names are taken as ASCII.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

typedef uint16_t wchar16;

#define ERROR_BAD_NETPATH 53
#define ERROR_BAD_NET_NAME 67
#define ERROR_LOGON_FAILURE 1326
#define STYPE_DISKTREE 0
#define STYPE_IPC 3

typedef struct { uint32_t platform_id; wchar16 *name; } SERVER_INFO_100;
typedef struct { wchar16 *netname; uint32_t type; wchar16 *remark; } SHARE_INFO_1;
typedef struct { uint32_t scope, type, display_type, usage; wchar16 *local_name, *remote_name, *comment, *provider; } NETRESOURCEW;

static char shares_root[PATH_MAX], account_user[256], account_password[256];

static void load_settings(void)
{
    Dl_info info;
    char path[PATH_MAX], line[PATH_MAX + 32];
    dladdr((void *)load_settings, &info);
    snprintf(path, sizeof path, "%s", info.dli_fname);
    char *slash = strrchr(path, '/');
    snprintf(slash ? slash + 1 : path, sizeof path - (slash ? slash + 1 - path : 0), "WindowsNetworking.conf");
    shares_root[0] = account_user[0] = account_password[0] = 0;
    FILE *file = fopen(path, "r");
    if (!file) return;
    while (fgets(line, sizeof line, file)) {
        line[strcspn(line, "\r\n")] = 0;
        char *value = strchr(line, '=');
        if (!value) continue;
        *value++ = 0;
        if (!strcmp(line, "SharesRoot")) snprintf(shares_root, sizeof shares_root, "%s", value);
        else if (!strcmp(line, "User")) snprintf(account_user, sizeof account_user, "%s", value);
        else if (!strcmp(line, "Password")) snprintf(account_password, sizeof account_password, "%s", value);
    }
    fclose(file);
}

static void narrow(const wchar16 *text, char *out, size_t size)
{
    size_t i = 0;
    for (; text && text[i] && i + 1 < size; i++) out[i] = text[i] < 128 ? (char)text[i] : '?';
    out[i] = 0;
}

static wchar16 *widen(const char *text, wchar16 *out)
{
    size_t i = 0;
    for (; text[i]; i++) out[i] = (unsigned char)text[i];
    out[i] = 0;
    return out + i + 1;
}

static void machine_name(char *name, size_t size)
{
    gethostname(name, size);
    name[strcspn(name, ".")] = 0;
}

/* A server name, with or without its leading backslashes, that names this machine. */
static int is_this_machine(const char *server)
{
    char name[256];
    machine_name(name, sizeof name);
    server += strspn(server, "\\/");
    return !strcasecmp(server, name) || !strcasecmp(server, "localhost") || !strcmp(server, "127.0.0.1");
}

int NetApiBufferFree(void *buffer)
{
    free(buffer);
    return 0;
}

int NetServerEnum(const wchar16 *server, uint32_t level, void **buffer, int32_t max_length, uint32_t *read,
                  uint32_t *total, uint32_t type, const wchar16 *domain, uint32_t *resume)
{
    char name[256];
    machine_name(name, sizeof name);
    SERVER_INFO_100 *info = malloc(sizeof *info + (strlen(name) + 1) * sizeof(wchar16));
    info->platform_id = 500;
    info->name = (wchar16 *)(info + 1);
    widen(name, info->name);
    *buffer = info;
    *read = *total = 1;
    return 0;
}

int NetShareEnum(const wchar16 *server, uint32_t level, void **buffer, int32_t max_length, uint32_t *read,
                 uint32_t *total, uint32_t *resume)
{
    char server_name[256], names[256][NAME_MAX + 1], path[PATH_MAX];
    struct stat status;
    size_t count = 0, size = sizeof(SHARE_INFO_1) + 2 * 5 * sizeof(wchar16);
    narrow(server, server_name, sizeof server_name);
    *buffer = NULL;
    *read = *total = 0;
    if (server && !is_this_machine(server_name)) return ERROR_BAD_NETPATH;
    load_settings();
    DIR *root = opendir(shares_root);
    for (struct dirent *entry; root && count < 256 && (entry = readdir(root));) {
        snprintf(path, sizeof path, "%s/%s", shares_root, entry->d_name);
        if (entry->d_name[0] == '.' || stat(path, &status) || !S_ISDIR(status.st_mode)) continue;
        snprintf(names[count++], NAME_MAX + 1, "%s", entry->d_name);
        size += sizeof(SHARE_INFO_1) + 2 * (strlen(entry->d_name) + 1) * sizeof(wchar16);
    }
    if (root) closedir(root);
    SHARE_INFO_1 *shares = malloc(size);
    wchar16 *text = (wchar16 *)(shares + count + 1);
    for (size_t i = 0; i <= count; i++) {
        shares[i].netname = text;
        text = widen(i < count ? names[i] : "IPC$", text);
        shares[i].remark = text;
        text = widen(i < count ? "" : "Remote IPC", text);
        shares[i].type = i < count ? STYPE_DISKTREE : STYPE_IPC;
    }
    *buffer = shares;
    *read = *total = count + 1;
    return 0;
}

/* Opens \\host\share[\folder] under the account; no user name stands for the session's own account. */
int WNetUseConnectionW(void *owner, NETRESOURCEW *resource, const wchar16 *password, const wchar16 *user,
                       uint32_t flags, wchar16 *access_name, uint32_t *access_size, uint32_t *result)
{
    char remote[PATH_MAX], user_name[256], user_password[256], local[2 * PATH_MAX];
    struct stat status;
    narrow(resource->remote_name, remote, sizeof remote);
    narrow(user, user_name, sizeof user_name);
    narrow(password, user_password, sizeof user_password);
    load_settings();
    for (char *c = remote; *c; c++) if (*c == '\\') *c = '/';
    char *host = remote + strspn(remote, "/");
    char *share = strchr(host, '/');
    if (share) *share++ = 0;
    if (!is_this_machine(host)) return ERROR_BAD_NET_NAME;
    if (user && (strcmp(user_name, account_user) || strcmp(user_password, account_password))) return ERROR_LOGON_FAILURE;
    if (!share || !strcasecmp(share, "IPC$")) snprintf(local, sizeof local, "%s", shares_root);
    else snprintf(local, sizeof local, "%s/%s", shares_root, share);
    if (stat(local, &status) || !S_ISDIR(status.st_mode)) return ERROR_BAD_NET_NAME;
    if (access_name && access_size && *access_size > strlen(local)) widen(local, access_name);
    return 0;
}

int WNetCancelConnection2W(const wchar16 *name, uint32_t flags, int force)
{
    return 0;
}
