/*
 * Stand-in for the native computing kernel: loading and checking the data files
 * (.snp, .plm, .plq).
 */
#include <stdio.h>
#include <stdarg.h>
#include <string.h>
#include "kernel.h"

int k_popType, k_mapFunction, k_spaceType, k_numMarkers, k_popSize, k_founders;
char (*k_names)[NAME_LEN + 1];
int *k_anchor;
int *k_geno;

void k_log(const char *type, const char *fmt, ...)
{
    char path[64];
    snprintf(path, sizeof path, "%s.log", type);
    FILE *f = fopen(path, "a");
    if (!f) return;
    va_list ap;
    va_start(ap, fmt);
    vfprintf(f, fmt, ap);
    va_end(ap);
    fputc('\n', f);
    fclose(f);
}

void k_put_name(int *names, int n, int marker, const char *name)
{
    size_t len = strlen(name);
    for (int c = 0; c < NAME_LEN; c++)
        names[c * n + marker] = c < (int)len ? (unsigned char)name[c] : ' ';
}

EXPORT void SNPFindNumMarkers(int Software, int InputFileL, const char *InputFileName, int *NumMarkers, int *ErrorCode) { }
EXPORT void CheckErrorSNP(int Software, int InputFileLen, const char *InputFileName, int NumMarkers, int *MarkerNameInt, int *Anchor, float *MissingRate, int *ErrorCodeDLL) { }
EXPORT void PLMFindNumMarkers(int PLMFileLen, const char *PLMFileName, int *NumMarkers, int *ErrorCode) { }
EXPORT void CheckErrorPLM(int PLMFileLen, const char *PLMFileName, int NumMarkers, int *MarkerNameInt, int *Anchor, int *N1, int *N2, int *N3, int *N4, int *N5, int *N6, int *N7, int *N8, int *N9, int *MarkerCategory, float *ChiValue, float *PValue, int *ErrorCode) { }
EXPORT void CheckErrorPLQ(int InputFileLength, const char *InputFileName, int *ErrorCode) { }
