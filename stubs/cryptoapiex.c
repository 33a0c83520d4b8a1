/*
 * Stand-in for the Windows DLL CryptoAPIEx.dll (application data encryption),
 * written for Linux from its caller CryptoAPI_Wrapper.cs. The cryptography is
 * OpenSSL's: each application id gets a random 256-bit key, kept in the folder
 * that [Crypto] KeyFolder of the CONMAN_INI settings file names, and data is
 * sealed with AES-256-GCM. Encrypted data is laid out as
 * application type (4 bytes) | IV (12 bytes) | cipher text | tag (16 bytes),
 * the application type being checked with the tag.
 */
#include <stdio.h>
#include <string.h>
#include <stdint.h>
#include <sys/stat.h>
#include <openssl/evp.h>
#include <openssl/rand.h>
#include "ini.h"

#define KEY_SIZE 32
#define TYPE_SIZE 4
#define IV_SIZE 12
#define TAG_SIZE 16
#define MAX_PATH_SIZE 256

/* The key file of an application id, in path; 0 when the settings name no key folder. */
static int KeyPath(int applicationId, char *path)
{
    char err[512], folder[MAX_PATH_SIZE - 32];
    const char *f = ConmanIni(err, sizeof(err));
    if (f == NULL)
        return 0;
    IniString(f, "Crypto", "KeyFolder", folder, sizeof(folder));
    if (folder[0] == '\0')
        return 0;
    mkdir(folder, 0700);
    snprintf(path, MAX_PATH_SIZE, "%s/%d.key", folder, applicationId);
    return 1;
}

static int LoadKey(int applicationId, unsigned char *key)
{
    char path[MAX_PATH_SIZE];
    FILE *f;
    size_t n;
    if (!KeyPath(applicationId, path) || (f = fopen(path, "rb")) == NULL)
        return 0;
    n = fread(key, 1, KEY_SIZE, f);
    fclose(f);
    return n == KEY_SIZE;
}

int CryptoAPIEx_SetupEncryptTorranorData(int ApplicationId)
{
    unsigned char key[KEY_SIZE];
    char path[MAX_PATH_SIZE];
    FILE *f;
    if (LoadKey(ApplicationId, key))
        return 0;
    if (!KeyPath(ApplicationId, path) || RAND_bytes(key, KEY_SIZE) != 1 || (f = fopen(path, "wb")) == NULL)
        return 1;
    chmod(path, 0600);
    if (fwrite(key, 1, KEY_SIZE, f) != KEY_SIZE)
    {
        fclose(f);
        return 1;
    }
    return fclose(f) == 0 ? 0 : 1;
}

int CryptoAPIEx_EncryptTorranorData(int ApplicationId, int ApplicationType, const unsigned char *pData, int DataLen,
                                    unsigned char *EncData, int *pEncDataLen)
{
    unsigned char key[KEY_SIZE];
    unsigned char *iv = EncData + TYPE_SIZE;
    unsigned char *cipher = iv + IV_SIZE;
    int32_t type = ApplicationType;
    int len, total = TYPE_SIZE + IV_SIZE + DataLen + TAG_SIZE, ok;
    EVP_CIPHER_CTX *ctx;

    if (DataLen < 0 || total > *pEncDataLen || !LoadKey(ApplicationId, key) || RAND_bytes(iv, IV_SIZE) != 1)
        return 1;
    memcpy(EncData, &type, TYPE_SIZE);
    ctx = EVP_CIPHER_CTX_new();
    ok = ctx != NULL
        && EVP_EncryptInit_ex(ctx, EVP_aes_256_gcm(), NULL, NULL, NULL) == 1
        && EVP_CIPHER_CTX_ctrl(ctx, EVP_CTRL_GCM_SET_IVLEN, IV_SIZE, NULL) == 1
        && EVP_EncryptInit_ex(ctx, NULL, NULL, key, iv) == 1
        && EVP_EncryptUpdate(ctx, NULL, &len, EncData, TYPE_SIZE) == 1
        && EVP_EncryptUpdate(ctx, cipher, &len, pData, DataLen) == 1
        && EVP_EncryptFinal_ex(ctx, cipher + len, &len) == 1
        && EVP_CIPHER_CTX_ctrl(ctx, EVP_CTRL_GCM_GET_TAG, TAG_SIZE, cipher + DataLen) == 1;
    EVP_CIPHER_CTX_free(ctx);
    if (!ok)
        return 1;
    *pEncDataLen = total;
    return 0;
}

int CryptoAPIEx_DecryptTorranorData(int ApplicationId, const unsigned char *pEncData, int pEncDataLen,
                                    unsigned char *pData, int *pDataLen)
{
    unsigned char key[KEY_SIZE];
    unsigned char tag[TAG_SIZE];
    const unsigned char *iv = pEncData + TYPE_SIZE;
    const unsigned char *cipher = iv + IV_SIZE;
    int len, plainLen = pEncDataLen - TYPE_SIZE - IV_SIZE - TAG_SIZE, ok;
    EVP_CIPHER_CTX *ctx;

    if (plainLen < 0 || plainLen > *pDataLen || !LoadKey(ApplicationId, key))
        return 1;
    memcpy(tag, cipher + plainLen, TAG_SIZE);
    ctx = EVP_CIPHER_CTX_new();
    ok = ctx != NULL
        && EVP_DecryptInit_ex(ctx, EVP_aes_256_gcm(), NULL, NULL, NULL) == 1
        && EVP_CIPHER_CTX_ctrl(ctx, EVP_CTRL_GCM_SET_IVLEN, IV_SIZE, NULL) == 1
        && EVP_DecryptInit_ex(ctx, NULL, NULL, key, iv) == 1
        && EVP_DecryptUpdate(ctx, NULL, &len, pEncData, TYPE_SIZE) == 1
        && EVP_DecryptUpdate(ctx, pData, &len, cipher, plainLen) == 1
        && EVP_CIPHER_CTX_ctrl(ctx, EVP_CTRL_GCM_SET_TAG, TAG_SIZE, tag) == 1
        && EVP_DecryptFinal_ex(ctx, pData + len, &len) == 1;
    EVP_CIPHER_CTX_free(ctx);
    if (!ok)
        return 1;
    *pDataLen = plainLen;
    return 0;
}
