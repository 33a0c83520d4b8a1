/*
 * Stand-in for kernel32's private-profile (INI) functions, which the Windows
 * library INIFiles calls; written for Linux from its callers. The same code
 * reads the CONMAN_INI settings file for the other stand-ins in this folder.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include "ini.h"

typedef struct
{
    char **lines;
    int count;
} tLines;

static char *Trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

static int ReadLines(const char *file, tLines *lines)
{
    char buf[4096];
    FILE *f = fopen(file, "r");
    lines->lines = NULL;
    lines->count = 0;
    if (f == NULL)
        return -1;
    while (fgets(buf, sizeof(buf), f) != NULL)
    {
        buf[strcspn(buf, "\r\n")] = '\0';
        lines->lines = realloc(lines->lines, sizeof(char *) * (lines->count + 1));
        lines->lines[lines->count++] = strdup(buf);
    }
    fclose(f);
    return 0;
}

static void FreeLines(tLines *lines)
{
    int i;
    for (i = 0; i < lines->count; i++)
        free(lines->lines[i]);
    free(lines->lines);
}

/* The section name of a "[name]" line, in name (which is changed), or NULL. */
static char *SectionOf(char *line)
{
    char *s = Trim(line);
    char *end;
    if (*s != '[' || (end = strchr(s, ']')) == NULL)
        return NULL;
    *end = '\0';
    return Trim(s + 1);
}

/* Splits a "key=value" line (a copy) into its trimmed parts; 0 when the line holds none. */
static int KeyValueOf(char *line, char **key, char **value)
{
    char *eq;
    char *s = Trim(line);
    if (*s == ';' || *s == '#' || *s == '[' || (eq = strchr(s, '=')) == NULL)
        return 0;
    *eq = '\0';
    *key = Trim(s);
    *value = Trim(eq + 1);
    return 1;
}

enum { ENTRY_NONE, ENTRY_SECTION, ENTRY_KEY };

/*
 * Looks at one line of a file walked from its top, in copy: ENTRY_SECTION for the header of
 * section, ENTRY_KEY for a key=value line within it (split into key and value), else ENTRY_NONE.
 * inSection follows the headers.
 */
static int EntryOf(const char *line, const char *section, int *inSection, char *copy, int copySize, char **key, char **value)
{
    char *name;
    snprintf(copy, copySize, "%s", line);
    if ((name = SectionOf(copy)) != NULL)
    {
        *inSection = strcasecmp(name, section) == 0;
        return *inSection ? ENTRY_SECTION : ENTRY_NONE;
    }
    return *inSection && KeyValueOf(copy, key, value) ? ENTRY_KEY : ENTRY_NONE;
}

/* Copies src into dst of size characters, cut to fit; the count copied. */
static int CopyCut(char *dst, const char *src, int size)
{
    int len = (int)strlen(src);
    if (size <= 0)
        return 0;
    if (len > size - 1)
        len = size - 1;
    memcpy(dst, src, len);
    dst[len] = '\0';
    return len;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *retVal, int size, const char *filePath)
{
    tLines lines;
    char copy[4096];
    char *k, *v;
    int i, inSection = 0, result = -1;

    if (ReadLines(filePath, &lines) == 0)
    {
        for (i = 0; i < lines.count && result < 0; i++)
        {
            if (EntryOf(lines.lines[i], section, &inSection, copy, sizeof(copy), &k, &v) == ENTRY_KEY && strcasecmp(k, key) == 0)
                result = CopyCut(retVal, v, size);
        }
        FreeLines(&lines);
    }
    if (result < 0)
        result = CopyCut(retVal, def != NULL ? def : "", size);
    return result;
}

int GetPrivateProfileSection(const char *section, char *retVal, int size, const char *filePath)
{
    tLines lines;
    char copy[4096];
    char entry[4096];
    char *k, *v;
    int i, len, inSection = 0, used = 0;

    if (size < 2)
        return 0;
    if (ReadLines(filePath, &lines) == 0)
    {
        for (i = 0; i < lines.count; i++)
        {
            if (EntryOf(lines.lines[i], section, &inSection, copy, sizeof(copy), &k, &v) == ENTRY_KEY)
            {
                len = snprintf(entry, sizeof(entry), "%s=%s", k, v);
                if (used + len + 2 > size)
                {
                    /* Win32: as much as fits, and nSize - 2 to say the buffer was too small */
                    if (used < size - 2)
                        memcpy(retVal + used, entry, size - 2 - used);
                    used = size - 2;
                    retVal[size - 1] = '\0';
                    break;
                }
                memcpy(retVal + used, entry, len + 1);
                used += len + 1;
            }
        }
        FreeLines(&lines);
    }
    retVal[used] = '\0';
    return used;
}

int64_t WritePrivateProfileString(const char *section, const char *key, const char *val, const char *filePath)
{
    tLines lines;
    char copy[4096];
    char *k = NULL, *v;
    int i, entry, inSection = 0, insertAt = -1, replaced = -1;
    FILE *f;

    ReadLines(filePath, &lines);
    for (i = 0; i < lines.count && replaced < 0; i++)
    {
        entry = EntryOf(lines.lines[i], section, &inSection, copy, sizeof(copy), &k, &v);
        if (entry != ENTRY_NONE)
            insertAt = i;
        if (entry == ENTRY_KEY && strcasecmp(k, key) == 0)
            replaced = i;
    }

    if ((f = fopen(filePath, "w")) == NULL)
    {
        FreeLines(&lines);
        return 0;
    }
    for (i = 0; i < lines.count; i++)
    {
        if (i != replaced)
            fprintf(f, "%s\n", lines.lines[i]);
        if (i == insertAt)
            fprintf(f, "%s=%s\n", replaced >= 0 ? k : key, val);
    }
    if (insertAt < 0)
        fprintf(f, "[%s]\n%s=%s\n", section, key, val);
    fclose(f);
    FreeLines(&lines);
    return 1;
}

const char *ConmanIni(char *err, int errSize)
{
    const char *file = getenv("CONMAN_INI");
    FILE *f;
    if (file == NULL || *file == '\0')
    {
        snprintf(err, errSize, "CONMAN_INI is not set: no configuration file");
        return NULL;
    }
    if ((f = fopen(file, "r")) == NULL)
    {
        snprintf(err, errSize, "Configuration file %s can't be read", file);
        return NULL;
    }
    fclose(f);
    return file;
}

void IniString(const char *file, const char *section, const char *key, char *buf, int size)
{
    GetPrivateProfileString(section, key, "", buf, size, file);
}

int IniInt(const char *file, const char *section, const char *key)
{
    char buf[64];
    IniString(file, section, key, buf, sizeof(buf));
    return atoi(buf);
}
