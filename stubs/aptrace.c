/*
 * Stand-in for the Windows DLL ApTrace.DLL (tracing), written for Linux from
 * its caller TorranorTrace.cs: records are kept in memory in the order traced
 * and SaveTrace writes them to a file, one readable line each.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>
#include <sys/time.h>
#include <time.h>

#define TRACE_DATA_SIZE 24

typedef struct
{
    struct timeval Time;
    int SubSystemID;
    int EventType;
    int EventID;
    char *Line;                              /* NULL for a data record */
    unsigned char Data[TRACE_DATA_SIZE];
} tTraceRecord;

static tTraceRecord *gRecords = NULL;
static int gCount = 0;
static pthread_mutex_t gLock = PTHREAD_MUTEX_INITIALIZER;

static int AddRecord(int subSystemID, int eventType, int eventID, const unsigned char *data, const char *line)
{
    tTraceRecord *record;
    pthread_mutex_lock(&gLock);
    gRecords = realloc(gRecords, sizeof(tTraceRecord) * (gCount + 1));
    record = &gRecords[gCount++];
    memset(record, 0, sizeof(*record));
    gettimeofday(&record->Time, NULL);
    record->SubSystemID = subSystemID;
    record->EventType = eventType;
    record->EventID = eventID;
    if (data != NULL)
        memcpy(record->Data, data, TRACE_DATA_SIZE);
    record->Line = line != NULL ? strdup(line) : NULL;
    pthread_mutex_unlock(&gLock);
    return 0;
}

int Trace(int SubSystemID, int EventType, int EventID, const unsigned char *TraceData)
{
    return AddRecord(SubSystemID, EventType, EventID, TraceData, NULL);
}

int TraceString(int SubSystemID, int EventType, int EventID, const char *TraceLine)
{
    return AddRecord(SubSystemID, EventType, EventID, NULL, TraceLine != NULL ? TraceLine : "");
}

int SaveTrace(const char *FileName)
{
    char when[32];
    struct tm t;
    int i, j;
    FILE *f = fopen(FileName, "w");
    if (f == NULL)
        return 1;
    pthread_mutex_lock(&gLock);
    for (i = 0; i < gCount; i++)
    {
        tTraceRecord *record = &gRecords[i];
        localtime_r(&record->Time.tv_sec, &t);
        strftime(when, sizeof(when), "%Y-%m-%d %H:%M:%S", &t);
        fprintf(f, "%s.%03ld %d %d %d ", when, (long)(record->Time.tv_usec / 1000),
                record->SubSystemID, record->EventType, record->EventID);
        if (record->Line != NULL)
            fputs(record->Line, f);
        else
            for (j = 0; j < TRACE_DATA_SIZE; j++)
                fprintf(f, "%02X", record->Data[j]);
        fputc('\n', f);
    }
    pthread_mutex_unlock(&gLock);
    return fclose(f) == 0 ? 0 : 1;
}
