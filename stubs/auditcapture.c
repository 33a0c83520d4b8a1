/*
 * Stand-in for the Windows DLL AuditCapture.dll (audit events and statistics),
 * written for Linux from its caller AuditCaptureAPI.cs. The files are named by
 * the [Audit] section of the settings file that CONMAN_INI names: AuditFile
 * (committed events), CentralFile (gathered by Audit_UpdateCentralFiles) and
 * StatsFile (statistics). Each record is one CSV line.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <pthread.h>
#include "ini.h"

#define MAX_PATH_SIZE 256

#pragma pack(push, 8)
typedef struct
{
    int32_t SystemDate;
    int32_t StartTime;
    int32_t EndTime;
    int32_t Application;
    char tOperator[21];
    int32_t StatType;
    int32_t Branch;
    int32_t BusinessDate;
    int32_t Worksource;
    int32_t BatchScheme;
    int32_t TransportId;
    int64_t BatchId;
    int32_t Statistics[11];
    char tMessage[101];
    int32_t SiteID;
    int64_t ElapsedTime;
} tBaseStatisticsRec;
#pragma pack(pop)

static int gTransportId = 0;
static int gAppInstanceId = 0;
static char **gPending = NULL;
static int gPendingCount = 0;
static pthread_mutex_t gLock = PTHREAD_MUTEX_INITIALIZER;

/* The file that [Audit] names under key, in path; 0 when the settings or the key are missing. */
static int AuditFile(const char *key, char *path)
{
    char err[512];
    const char *f = ConmanIni(err, sizeof(err));
    if (f == NULL)
        return 0;
    IniString(f, "Audit", key, path, MAX_PATH_SIZE);
    return path[0] != '\0';
}

/* Keeps the line for the next commit; a record that was cut to fit the line is refused. */
static int AddPending(const char *line, int cut)
{
    if (cut)
        return 1;
    pthread_mutex_lock(&gLock);
    gPending = realloc(gPending, sizeof(char *) * (gPendingCount + 1));
    gPending[gPendingCount++] = strdup(line);
    pthread_mutex_unlock(&gLock);
    return 0;
}

int Audit_SetTransportId(int TransportId)
{
    gTransportId = TransportId;
    return 0;
}

int Audit_SetAppInstanceId(int AppInstance)
{
    gAppInstanceId = AppInstance;
    return 0;
}

int Audit_Event(int MessageId, const char *Operator, int Application, int BusinessDate, int Worksource,
                int64_t Run, int64_t Batch, const char *CSVDataBuffer)
{
    char line[4096];
    int len = snprintf(line, sizeof(line), "EVENT,%d,%d,%d,%s,%d,%d,%d,%lld,%lld,%s", gTransportId, gAppInstanceId, MessageId,
             Operator != NULL ? Operator : "", Application, BusinessDate, Worksource, (long long)Run, (long long)Batch,
             CSVDataBuffer != NULL ? CSVDataBuffer : "");
    return AddPending(line, len >= (int)sizeof(line));
}

int Audit_ItemEvent(int MessageId, int64_t DIN, const char *CSVDataBuffer)
{
    char line[4096];
    int len = snprintf(line, sizeof(line), "ITEM,%d,%d,%d,%lld,%s", gTransportId, gAppInstanceId, MessageId, (long long)DIN,
             CSVDataBuffer != NULL ? CSVDataBuffer : "");
    return AddPending(line, len >= (int)sizeof(line));
}

int Audit_Commit(void)
{
    char path[MAX_PATH_SIZE];
    FILE *f;
    int i;
    if (!AuditFile("AuditFile", path) || (f = fopen(path, "a")) == NULL)
        return 1;
    pthread_mutex_lock(&gLock);
    for (i = 0; i < gPendingCount; i++)
    {
        fprintf(f, "%s\n", gPending[i]);
        free(gPending[i]);
    }
    gPendingCount = 0;
    pthread_mutex_unlock(&gLock);
    return fclose(f) == 0 ? 0 : 1;
}

int Audit_UpdateCentralFiles(int ShowFiles)
{
    char auditPath[MAX_PATH_SIZE], centralPath[MAX_PATH_SIZE], buf[4096];
    FILE *audit, *central;
    size_t n;
    if (!AuditFile("AuditFile", auditPath) || !AuditFile("CentralFile", centralPath))
        return 1;
    if (ShowFiles)
        printf("Audit file: %s\nCentral file: %s\n", auditPath, centralPath);
    if ((central = fopen(centralPath, "a")) == NULL)
        return 1;
    if ((audit = fopen(auditPath, "r")) != NULL)
    {
        while ((n = fread(buf, 1, sizeof(buf), audit)) > 0)
            fwrite(buf, 1, n, central);
        fclose(audit);
    }
    if (fclose(central) != 0 || (audit = fopen(auditPath, "w")) == NULL)
        return 1;
    fclose(audit);
    return 0;
}

int Stats_AddStatisticEx(const tBaseStatisticsRec *rec)
{
    char path[MAX_PATH_SIZE];
    FILE *f;
    int i;
    if (!AuditFile("StatsFile", path) || (f = fopen(path, "a")) == NULL)
        return 1;
    fprintf(f, "%d,%d,%d,%d,%.21s,%d,%d,%d,%d,%d,%d,%lld", rec->SystemDate, rec->StartTime, rec->EndTime,
            rec->Application, rec->tOperator, rec->StatType, rec->Branch, rec->BusinessDate, rec->Worksource,
            rec->BatchScheme, rec->TransportId, (long long)rec->BatchId);
    for (i = 0; i < 11; i++)
        fprintf(f, ",%d", rec->Statistics[i]);
    fprintf(f, ",%.101s,%d,%lld\n", rec->tMessage, rec->SiteID, (long long)rec->ElapsedTime);
    return fclose(f) == 0 ? 0 : 1;
}
