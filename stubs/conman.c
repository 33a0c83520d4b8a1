/*
 * Stand-in for the Windows DLL Conman.DLL (system configuration), written for
 * Linux from its callers in ConMan.cs. Every call reads the settings file that
 * the environment variable CONMAN_INI names: one section per structure and one
 * key per field, named as in ConMan.cs (see conman.ini).
 * MonitorDispatcher and Config_SignalMailSlot reach other programs and machines
 * on Windows; here they are plain stand-ins: the first only loads the settings,
 * the second records each signal as a line in [MailSlot] SignalFile.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <time.h>
#include "ini.h"

#define MAX_NAME_SIZE 100
#define MAX_PATH_SIZE 256
#define MAX_DATE_SIZE 20
#define MAX_ITEM_FIELDS 50

#pragma pack(push, 1)
typedef struct
{
    int32_t StcSize;
    char ExtractJobList[MAX_PATH_SIZE];
    char ArchiveCDWritePath[MAX_PATH_SIZE];
    char ArchiveOpticalWritePath[MAX_PATH_SIZE];
    char ArchiveLocalCDWritePath[MAX_PATH_SIZE];
} tArchWriteConfig;

typedef struct
{
    int32_t StcSize;
    char ArchiveServer[MAX_NAME_SIZE];
    char ArchivePath[MAX_PATH_SIZE];
    char ArchiveWorkPath[MAX_PATH_SIZE];
    uint32_t ArchiveMedia;
    uint32_t ArchiveDiskType;
    char ArchiveReadPath[MAX_PATH_SIZE];
    char EnquiryReadPath[MAX_PATH_SIZE];
    uint32_t Mode;
} tArchiveConfig;

typedef struct
{
    int32_t StcSize;
    char UserName[MAX_NAME_SIZE];
    char Password[MAX_NAME_SIZE];
    char ServerName[MAX_NAME_SIZE];
    char DatabaseName[MAX_NAME_SIZE];
    char TableName[MAX_NAME_SIZE];
    uint32_t BatchNum;
    char DateFormat[MAX_DATE_SIZE];
    uint32_t UseOracleDB;
    char OracleServerName[MAX_NAME_SIZE];
} tArchSQLConfig;

typedef struct
{
    int32_t StcSize;
    int32_t ArchiveItemUpdatePort;
    int32_t ArchiveControlServicePort;
} tArchivePortConfig;

typedef struct
{
    int32_t StcSize;
    char DefaultDBase[MAX_PATH_SIZE];
} tAppConfig;

typedef struct
{
    int32_t StcSize;
    char ImageDBPath[MAX_PATH_SIZE];
} tImageLocConfig;

typedef struct
{
    int32_t StcSize;
    int32_t ItemUpdateBulkCopyTimeout;
} tItemUpdateConfig;

typedef struct
{
    int32_t StcSize;
    int32_t ArchiveStatsEnabled;
} tArchiveStatsConfig;

typedef struct
{
    int32_t StcSize;
    int32_t SensitiveFieldsFlags[MAX_ITEM_FIELDS];
    int32_t SensitiveFieldsList[MAX_ITEM_FIELDS];
} tSensitiveFieldsConfig;

typedef struct
{
    int32_t StcSize;
    int32_t ResetDays;
    int32_t ResetFirstLogin;
    int32_t SaveLastPasswords;
    char EmailFrom[100];
    char ExchangeServer[100];
    char ExchangeUser[100];
    char ExchangePassword[100];
} tTorranorSecurityData;
#pragma pack(pop)

#pragma pack(push, 4)
typedef struct
{
    int32_t StcSize;
    char sysMainServer[MAX_NAME_SIZE];
    char SysSQLServer[MAX_NAME_SIZE];
    char sysUserName[50 + 1];
    char sysPassword[20 + 1];
    char sysPrinterName[MAX_PATH_SIZE];
    int32_t sysNTAuthentication;
    int32_t sysUserSignOnMethod;
    int32_t sysSiteId;
    int32_t sysSiteClass;
    int32_t sysUseOracleDB;
    char sysOracleDB[MAX_NAME_SIZE];
    int32_t sysUseEFTNDB;
    int32_t sysSecureDBLogin;
} tSysConfig;
#pragma pack(pop)

static char gLastError[512] = "";

/* The settings file, or NULL with the reason kept for LastErrFromConman. */
static const char *Settings(void)
{
    return ConmanIni(gLastError, sizeof(gLastError));
}

#define STR(file, sec, rec, field) IniString(file, sec, #field, (rec)->field, sizeof((rec)->field))
#define INT(file, sec, rec, field) (rec)->field = IniInt(file, sec, #field)

int LastErrFromConman(char *argStr, int argSize)
{
    snprintf(argStr, argSize, "%s", gLastError);
    return 0;
}

int GetAppConfig(tAppConfig *cfg)
{
    const char *f = Settings();
    if (f == NULL)
        return 1;
    STR(f, "App", cfg, DefaultDBase);
    return 0;
}

int GetSysConfig(tSysConfig *cfg)
{
    const char *f = Settings();
    if (f == NULL)
        return 1;
    STR(f, "Sys", cfg, sysMainServer);
    STR(f, "Sys", cfg, SysSQLServer);
    STR(f, "Sys", cfg, sysUserName);
    STR(f, "Sys", cfg, sysPassword);
    STR(f, "Sys", cfg, sysPrinterName);
    INT(f, "Sys", cfg, sysNTAuthentication);
    INT(f, "Sys", cfg, sysUserSignOnMethod);
    INT(f, "Sys", cfg, sysSiteId);
    INT(f, "Sys", cfg, sysSiteClass);
    INT(f, "Sys", cfg, sysUseOracleDB);
    STR(f, "Sys", cfg, sysOracleDB);
    INT(f, "Sys", cfg, sysUseEFTNDB);
    INT(f, "Sys", cfg, sysSecureDBLogin);
    return 0;
}

int GetArchiveConfig(tArchiveConfig *cfg)
{
    const char *f = Settings();
    if (f == NULL)
        return 1;
    STR(f, "Archive", cfg, ArchiveServer);
    STR(f, "Archive", cfg, ArchivePath);
    STR(f, "Archive", cfg, ArchiveWorkPath);
    INT(f, "Archive", cfg, ArchiveMedia);
    INT(f, "Archive", cfg, ArchiveDiskType);
    STR(f, "Archive", cfg, ArchiveReadPath);
    STR(f, "Archive", cfg, EnquiryReadPath);
    INT(f, "Archive", cfg, Mode);
    return 0;
}

int GetArchiveWriteConfig(tArchWriteConfig *cfg)
{
    const char *f = Settings();
    if (f == NULL)
        return 1;
    STR(f, "ArchiveWrite", cfg, ExtractJobList);
    STR(f, "ArchiveWrite", cfg, ArchiveCDWritePath);
    STR(f, "ArchiveWrite", cfg, ArchiveOpticalWritePath);
    STR(f, "ArchiveWrite", cfg, ArchiveLocalCDWritePath);
    return 0;
}

int GetArchiveSQLConfig(tArchSQLConfig *cfg)
{
    const char *f = Settings();
    if (f == NULL)
        return 1;
    STR(f, "ArchiveSQL", cfg, UserName);
    STR(f, "ArchiveSQL", cfg, Password);
    STR(f, "ArchiveSQL", cfg, ServerName);
    STR(f, "ArchiveSQL", cfg, DatabaseName);
    STR(f, "ArchiveSQL", cfg, TableName);
    INT(f, "ArchiveSQL", cfg, BatchNum);
    STR(f, "ArchiveSQL", cfg, DateFormat);
    INT(f, "ArchiveSQL", cfg, UseOracleDB);
    STR(f, "ArchiveSQL", cfg, OracleServerName);
    return 0;
}

int GetArchivePortConfig(tArchivePortConfig *cfg)
{
    const char *f = Settings();
    if (f == NULL)
        return 1;
    INT(f, "ArchivePorts", cfg, ArchiveItemUpdatePort);
    INT(f, "ArchivePorts", cfg, ArchiveControlServicePort);
    return 0;
}

int GetItemUpdateConfig(tItemUpdateConfig *cfg)
{
    const char *f = Settings();
    if (f == NULL)
        return 1;
    INT(f, "ItemUpdate", cfg, ItemUpdateBulkCopyTimeout);
    return 0;
}

int GetArchiveStatsConfig(tArchiveStatsConfig *cfg)
{
    const char *f = Settings();
    if (f == NULL)
        return 1;
    INT(f, "ArchiveStats", cfg, ArchiveStatsEnabled);
    return 0;
}

int LoadTorranorSecurityConfig(tTorranorSecurityData *cfg)
{
    const char *f = Settings();
    if (f == NULL)
        return 1;
    INT(f, "Security", cfg, ResetDays);
    INT(f, "Security", cfg, ResetFirstLogin);
    INT(f, "Security", cfg, SaveLastPasswords);
    STR(f, "Security", cfg, EmailFrom);
    STR(f, "Security", cfg, ExchangeServer);
    STR(f, "Security", cfg, ExchangeUser);
    STR(f, "Security", cfg, ExchangePassword);
    return 0;
}

/* [SensitiveFields] SensitiveFieldsList holds the field numbers, for example 3,7. */
int GetSensitiveFieldsConfig(tSensitiveFieldsConfig *cfg)
{
    char list[1024];
    char *field, *rest;
    int count = 0;
    const char *f = Settings();
    if (f == NULL)
        return 1;
    memset(cfg->SensitiveFieldsFlags, 0, sizeof(cfg->SensitiveFieldsFlags));
    memset(cfg->SensitiveFieldsList, 0, sizeof(cfg->SensitiveFieldsList));
    IniString(f, "SensitiveFields", "SensitiveFieldsList", list, sizeof(list));
    for (field = strtok_r(list, ", ", &rest); field != NULL && count < MAX_ITEM_FIELDS; field = strtok_r(NULL, ", ", &rest))
    {
        int number = atoi(field);
        if (number <= 0 || number >= MAX_ITEM_FIELDS)
            continue;
        cfg->SensitiveFieldsList[count++] = number;
        cfg->SensitiveFieldsFlags[number] = 1;
    }
    return 0;
}

/* [ImageLoc] holds the image path of each location number, for example 1=/images/loc1. */
int GetImageLocConfig(int location, tImageLocConfig *cfg)
{
    char key[32];
    const char *f = Settings();
    if (f == NULL)
        return 1;
    snprintf(key, sizeof(key), "%d", location);
    IniString(f, "ImageLoc", key, cfg->ImageDBPath, sizeof(cfg->ImageDBPath));
    if (cfg->ImageDBPath[0] == '\0')
    {
        snprintf(gLastError, sizeof(gLastError), "No image path for location %d in [ImageLoc] of %s", location, f);
        return 1;
    }
    return 0;
}

int GetArchiveServerMachineName(char *argStr)
{
    const char *f = Settings();
    argStr[0] = '\0';
    if (f == NULL)
        return 1;
    IniString(f, "ArchiveServer", "MachineName", argStr, MAX_NAME_SIZE);
    return 0;
}

/* A name of the shape that ConMan.GetTraceFileName makes itself, under [Trace] Folder. */
int GetTraceFileName(const char *argAppName, char *argStr, int argSize)
{
    char folder[MAX_PATH_SIZE];
    time_t now = time(NULL);
    struct tm t;
    const char *f = Settings();
    if (f == NULL)
        return 1;
    IniString(f, "Trace", "Folder", folder, sizeof(folder));
    if (folder[0] == '\0')
    {
        snprintf(gLastError, sizeof(gLastError), "No trace folder in [Trace] of %s", f);
        return 1;
    }
    localtime_r(&now, &t);
    snprintf(argStr, argSize, "%s/%s/%d%s%d%d%d%d%d.trz", folder, argAppName, t.tm_year + 1900, argAppName,
             t.tm_mon + 1, t.tm_mday, t.tm_hour, t.tm_min, t.tm_sec);
    return 0;
}

int MonitorDispatcher(void)
{
    return Settings() == NULL ? 1 : 0;
}

int Config_SignalMailSlot(const char *server, const char *mailSlot)
{
    char file[MAX_PATH_SIZE];
    FILE *out;
    const char *f = Settings();
    if (f == NULL)
        return 1;
    IniString(f, "MailSlot", "SignalFile", file, sizeof(file));
    if ((out = fopen(file, "a")) == NULL)
    {
        snprintf(gLastError, sizeof(gLastError), "Signal file '%s' of [MailSlot] can't be written", file);
        return 1;
    }
    fprintf(out, "%s\t%s\n", server, mailSlot);
    fclose(out);
    return 0;
}
