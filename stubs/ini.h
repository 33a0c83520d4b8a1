/*
 * Stand-in for the Win32 private-profile (INI) functions of kernel32, and the
 * settings reading that the other stand-ins in this folder share.
 */
#ifndef STUBS_INI_H
#define STUBS_INI_H

#include <stdint.h>

int64_t WritePrivateProfileString(const char *section, const char *key, const char *val, const char *filePath);
int GetPrivateProfileString(const char *section, const char *key, const char *def, char *retVal, int size, const char *filePath);
int GetPrivateProfileSection(const char *section, char *retVal, int size, const char *filePath);

/* The settings file named by CONMAN_INI, or NULL (with the reason in err) when it is unset or can't be read. */
const char *ConmanIni(char *err, int errSize);
/* A value of the settings file; "" or 0 when the key is missing. */
void IniString(const char *file, const char *section, const char *key, char *buf, int size);
int IniInt(const char *file, const char *section, const char *key);

#endif
