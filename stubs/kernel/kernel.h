/*
 * Stand-in for the program's native computing kernel (GAFortranToC.dll), which the program loads
 * by path and which cannot be had. Shared state and helpers of the stand-in's routines.
 * State lives in the loaded copy: each dataset folder loads its own copy of the library.
 */
#ifndef KERNEL_H
#define KERNEL_H

#define EXPORT __attribute__((visibility("default")))
#define NAME_LEN 35      /* Settings.Data_numMarkerName */
#define CHROM_NAME_LEN 19 /* Settings.Data_numChromosomeName */

/* The last .plm that CheckErrorPLM loaded: header values, markers and genotypes. */
extern int k_popType, k_mapFunction, k_spaceType, k_numMarkers, k_popSize;
extern int k_founders;             /* 4 for population types 1 and 2, 8 for 3 and 4 */
extern char (*k_names)[NAME_LEN + 1];
extern int *k_anchor;              /* anchor group per marker, 0 = none */
extern int *k_geno;                /* k_geno[marker * k_popSize + line]: 1..k_founders, 0 = missing */

/* Appends a formatted line to <TYPE>.log in the current directory. */
void k_log(const char *type, const char *fmt, ...);
/* Writes name as ASCII codes, space-padded, into names[character * n + marker]. */
void k_put_name(int *names, int n, int marker, const char *name);

#endif
