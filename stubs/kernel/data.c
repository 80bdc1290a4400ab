/*
 * Stand-in for the native computing kernel: loading and checking the data files
 * (.snp, .plm, .plq).
 *
 * In every file, lines that are empty or start with '!' are skipped; the other lines are data
 * lines, split into tokens at blanks and tabs. A header value is the first token of its line, the
 * rest of the line is a label. Each routine appends its messages to <TYPE>.log in the current
 * directory (TYPE: the file's extension upper-cased). Error codes: 0 ok, 100 and above stop the
 * load, with a log line naming the fault and its line.
 */
#include <stdio.h>
#include <stdlib.h>
#include <stdarg.h>
#include <string.h>
#include <ctype.h>
#include <math.h>
#include "kernel.h"

int k_popType, k_mapFunction, k_spaceType, k_numMarkers, k_popSize, k_founders;
char (*k_names)[NAME_LEN + 1];
int *k_anchor;
int *k_geno;

/* Error codes of the loaders. */
#define E_OPEN 100     /* the file cannot be read */
#define E_HEAD 101     /* a header value is missing, not a whole number or out of range */
#define E_POPTYPE 102  /* unknown population type */
#define E_COUNT 103    /* a record count differs from the header */
#define E_VALUES 104   /* a record lacks values */
#define E_NAME 105     /* a name longer than NAME_LEN characters */
#define E_NUMBER 106   /* a value that must be a number is not */
#define E_CHROM 107    /* the chromosome counts don't add up to the marker lines */
#define E_CHRINDEX 108 /* a marker's chromosome index lies outside 1..C */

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

/* A data line: its 1-based line number in the file and its tokens tok[first .. first+count-1]. */
typedef struct { int line, first, count; } Rec;

/* The data lines of one file; the tokens point into buf. */
typedef struct {
    char type[16];  /* the file's extension upper-cased, names the log */
    char *buf;
    char **tok;
    Rec *rec;
    int ntok, nrec;
} Text;

/* Sets t->type from the extension of path ("x\\y.plm" gives "PLM"). */
static void file_type(const char *path, Text *t)
{
    const char *dot = strrchr(path, '.');
    int i = 0;
    if (dot && !strpbrk(dot, "\\/"))
        for (dot++; dot[i] && i < (int)sizeof t->type - 1; i++)
            t->type[i] = (char)toupper((unsigned char)dot[i]);
    t->type[i] = '\0';
}

/* Logs "ErrorCode:<code>. Line <line>: <message>" to the file's log and returns code. */
static int fault(const Text *t, int code, int line, const char *fmt, ...)
{
    char msg[256];
    va_list ap;
    va_start(ap, fmt);
    vsnprintf(msg, sizeof msg, fmt, ap);
    va_end(ap);
    k_log(t->type, "ErrorCode:%d. Line %d: %s", code, line, msg);
    return code;
}

/* The file name of path, without its folders. */
static const char *base_name(const char *path)
{
    const char *p = strrchr(path, '/'), *q = strrchr(path, '\\');
    if (!p || (q && q > p)) p = q;
    return p ? p + 1 : path;
}

static void free_text(Text *t)
{
    free(t->buf);
    free(t->tok);
    free(t->rec);
}

/*
 * Reads the file at path into t: every data line with its tokens. Backslashes in path are taken as
 * folder separators (the program builds its paths with them). A UTF-8 byte order mark at the
 * start is skipped. Returns 0, or E_OPEN after logging that the file cannot be read.
 */
static int read_text(const char *path, Text *t)
{
    char name[4096];
    FILE *f;
    long size;
    int cap = 1024, rcap = 64, line = 1;
    char *p;

    memset(t, 0, sizeof *t);
    file_type(path, t);
    snprintf(name, sizeof name, "%s", path);
#ifndef _WIN32
    for (p = name; *p; p++)
        if (*p == '\\') *p = '/';
#endif
    f = fopen(name, "rb");
    if (!f || fseek(f, 0, SEEK_END) != 0 || (size = ftell(f)) < 0) {
        if (f) fclose(f);
        return fault(t, E_OPEN, 0, "the file %s cannot be read.", path);
    }
    rewind(f);
    t->buf = malloc((size_t)size + 1);
    t->tok = malloc(cap * sizeof *t->tok);
    t->rec = malloc(rcap * sizeof *t->rec);
    size = (long)fread(t->buf, 1, (size_t)size, f);
    fclose(f);
    t->buf[size] = '\0';

    p = t->buf;
    if ((unsigned char)p[0] == 0xEF && (unsigned char)p[1] == 0xBB && (unsigned char)p[2] == 0xBF)
        p += 3;
    while (*p) {
        char *end = strchr(p, '\n');
        if (end) *end = '\0';
        char *s = p + strspn(p, " \t\r");
        if (*s && *s != '!') {
            if (t->nrec == rcap) t->rec = realloc(t->rec, (rcap *= 2) * sizeof *t->rec);
            Rec *r = &t->rec[t->nrec++];
            r->line = line;
            r->first = t->ntok;
            for (s = strtok(s, " \t\r"); s; s = strtok(NULL, " \t\r")) {
                if (t->ntok == cap) t->tok = realloc(t->tok, (cap *= 2) * sizeof *t->tok);
                t->tok[t->ntok++] = s;
            }
            r->count = t->ntok - r->first;
        }
        if (!end) break;
        p = end + 1;
        line++;
    }
    return 0;
}

/* Token k of record r. */
static const char *tok(const Text *t, int r, int k)
{
    return t->tok[t->rec[r].first + k];
}

/* Reads a whole number from s into *v; returns 1 when s is one. */
static int whole(const char *s, int *v)
{
    char *end;
    long x = strtol(s, &end, 10);
    if (end == s || *end) return 0;
    *v = (int)x;
    return 1;
}

/* Returns 1 when s is a number. */
static int number(const char *s)
{
    char *end;
    strtod(s, &end);
    return end != s && !*end;
}

/*
 * Reads the first count data lines of t as the header into v[]. Each value must be a whole number
 * of at least min[i]. Returns 0 or E_HEAD.
 */
static int read_head(const Text *t, int count, int *v, const int *min)
{
    for (int i = 0; i < count; i++) {
        if (i >= t->nrec)
            return fault(t, E_HEAD, 0, "the header needs %d values, the file holds %d data lines.", count, t->nrec);
        if (!whole(tok(t, i, 0), &v[i]) || v[i] < min[i])
            return fault(t, E_HEAD, t->rec[i].line, "header value %d (%s) must be a whole number of at least %d.", i + 1, tok(t, i, 0), min[i]);
    }
    return 0;
}

/*
 * Reads and checks the 5 header values of a .snp or .plm (population type, mapping function,
 * marker space type, number of markers n, population size N) into v[]. Population types 1 and 2
 * have 4 founders, 3 and 4 have 8. Returns 0 or the error code.
 */
static int read_head5(const Text *t, int *v)
{
    static const int min[5] = { 1, 0, 0, 1, 1 };
    int e = read_head(t, 5, v, min);
    if (e) return e;
    if (v[0] > 4)
        return fault(t, E_POPTYPE, t->rec[0].line, "unknown population type %d (1 to 4 expected).", v[0]);
    return 0;
}

/*
 * Checks the record counts of a .snp or .plm: after the 5 header lines, sections of n records
 * each. Returns 0 or E_COUNT.
 */
static int check_count(const Text *t, int n, int sections)
{
    int records = t->nrec - 5;
    if (records != n * sections)
        return fault(t, E_COUNT, t->rec[3].line, "the header gives %d markers, so %d records are expected after the header, but the file holds %d.", n, n * sections, records);
    return 0;
}

/* Checks that record r has a name of at most NAME_LEN characters and at least values values. */
static int check_record(const Text *t, int r, int values)
{
    const char *name = tok(t, r, 0);
    if (strlen(name) > NAME_LEN)
        return fault(t, E_NAME, t->rec[r].line, "the name %s is longer than %d characters.", name, NAME_LEN);
    if (t->rec[r].count - 1 < values)
        return fault(t, E_VALUES, t->rec[r].line, "%s has %d values, %d expected.", name, t->rec[r].count - 1, values);
    return 0;
}

/* Reads the anchor group of anchor record r into *anchor. */
static int read_anchor(const Text *t, int r, int *anchor)
{
    int e = check_record(t, r, 1);
    if (e) return e;
    if (!whole(tok(t, r, 1), anchor))
        return fault(t, E_NUMBER, t->rec[r].line, "the anchor group of %s (%s) is not a whole number.", tok(t, r, 0), tok(t, r, 1));
    return 0;
}

/*
 * Upper tail of the chi-square distribution at x with df degrees of freedom, df odd (here
 * founders - 1, that is 3 or 7): erfc(sqrt(x/2)) plus the closed-form series of the odd case.
 */
static double chi_p(double x, int df)
{
    double s = sqrt(x), sum = erfc(s / sqrt(2.0));
    double term = sqrt(2.0 / M_PI) * exp(-x / 2) * s;
    for (int j = 1; j <= (df - 1) / 2; j++) {
        sum += term;
        term *= x / (2 * j + 1);
    }
    return sum;
}

/*
 * SNPFindNumMarkers: reads the header of the .snp InputFileName and returns its number of markers
 * n in *NumMarkers. ErrorCode: 0, or 100 and above for an unreadable file, a missing or wrong
 * header value, or an unknown population type (1 to 4 are known). Software is not used.
 */
EXPORT void SNPFindNumMarkers(int Software, int InputFileL, const char *InputFileName, int *NumMarkers, int *ErrorCode)
{
    Text t;
    int v[5];
    *ErrorCode = read_text(InputFileName, &t);
    if (!*ErrorCode) {
        k_log(t.type, "Reading %s", base_name(InputFileName));
        *ErrorCode = read_head5(&t, v);
    }
    if (!*ErrorCode) {
        *NumMarkers = v[3];
        k_log(t.type, "Population type %d, mapping function %d, marker space type %d, %d markers, population size %d.", v[0], v[1], v[2], v[3], v[4]);
    }
    free_text(&t);
}

/*
 * CheckErrorSNP: reads the .snp InputFileName: 5 header values, then n parent records (marker
 * name and the parents' bases), n progeny records (marker name and N bases) and n anchor records
 * (marker name and anchor group, 0 = none). Fills, per marker i < NumMarkers: its name (from the
 * parent record) into MarkerNameInt[35, NumMarkers], its anchor group into Anchor[i], and into
 * MissingRate[i] the percent of its N progeny values that are not one of A, C, G, T.
 * ErrorCode: 0, or 100 and above for a header count that differs from NumMarkers or from the
 * records, a record without N values, a name longer than 35 characters, a wrong anchor or header
 * value. Software is not used.
 */
EXPORT void CheckErrorSNP(int Software, int InputFileLen, const char *InputFileName, int NumMarkers, int *MarkerNameInt, int *Anchor, float *MissingRate, int *ErrorCodeDLL)
{
    Text t;
    int v[5] = { 0 }, n, N, e, missing = 0;
    e = read_text(InputFileName, &t);
    if (!e) e = read_head5(&t, v);
    n = v[3];
    N = v[4];
    if (!e && n != NumMarkers)
        e = fault(&t, E_COUNT, t.rec[3].line, "the header gives %d markers, %d were expected.", n, NumMarkers);
    if (!e) e = check_count(&t, n, 3);
    for (int i = 0; !e && i < n; i++) {
        int r = 5 + i, m = 0;
        if ((e = check_record(&t, r, 0)) || (e = check_record(&t, r + n, N)) || (e = read_anchor(&t, r + 2 * n, &Anchor[i])))
            break;
        k_put_name(MarkerNameInt, n, i, tok(&t, r, 0));
        for (int k = 1; k <= N; k++) {
            const char *b = tok(&t, r + n, k);
            if (strlen(b) != 1 || !strchr("ACGT", b[0])) m++;
        }
        MissingRate[i] = 100.0f * m / N;
        missing += m;
    }
    if (!e)
        k_log(t.type, "%d markers and %d lines read; %d progeny values missing (%.2f%%). No error found.", n, N, missing, 100.0 * missing / ((double)n * N));
    *ErrorCodeDLL = e;
    free_text(&t);
}

/* PLMFindNumMarkers: the same for the header of the .plm PLMFileName. */
EXPORT void PLMFindNumMarkers(int PLMFileLen, const char *PLMFileName, int *NumMarkers, int *ErrorCode)
{
    SNPFindNumMarkers(0, PLMFileLen, PLMFileName, NumMarkers, ErrorCode);
}

/*
 * CheckErrorPLM: reads the .plm PLMFileName: 5 header values, n genotype records (marker name and
 * N founder codes), then n anchor records (marker name and anchor group). Founder codes are 1..4
 * or A..D for population types 1 and 2, 1..8 or A..H for types 3 and 4; any other value is
 * missing. Fills per marker i < NumMarkers: its name into MarkerNameInt[35, NumMarkers], Anchor[i],
 * the count of lines per founder class into N1[i].. and the missing count into the slot after the
 * last founder (N5 for four founders, N9 for eight; unused slots 0), MarkerCategory[i] = the
 * founder classes seen as decimal digits in ascending order (12 for A and B), ChiValue[i] and
 * PValue[i] = the chi-square test of equal founder frequencies over the non-missing lines
 * (df = founders - 1; 0 and 1 when all are missing).
 * Keeps the file in the shared globals of kernel.h (k_popType .. k_geno) for the mapping routines;
 * on an error k_numMarkers is 0. ErrorCode: as CheckErrorSNP.
 */
EXPORT void CheckErrorPLM(int PLMFileLen, const char *PLMFileName, int NumMarkers, int *MarkerNameInt, int *Anchor, int *N1, int *N2, int *N3, int *N4, int *N5, int *N6, int *N7, int *N8, int *N9, int *MarkerCategory, float *ChiValue, float *PValue, int *ErrorCode)
{
    int *count[9] = { N1, N2, N3, N4, N5, N6, N7, N8, N9 };
    Text t;
    int v[5] = { 0 }, n, N, F, e, missing = 0;

    free(k_names);
    free(k_anchor);
    free(k_geno);
    k_names = NULL;
    k_anchor = k_geno = NULL;
    k_numMarkers = 0;

    e = read_text(PLMFileName, &t);
    if (!e) e = read_head5(&t, v);
    n = v[3];
    N = v[4];
    if (!e && n != NumMarkers)
        e = fault(&t, E_COUNT, t.rec[3].line, "the header gives %d markers, %d were expected.", n, NumMarkers);
    if (!e) e = check_count(&t, n, 2);
    if (e) {
        *ErrorCode = e;
        free_text(&t);
        return;
    }
    F = v[0] <= 2 ? 4 : 8;
    k_names = malloc((size_t)n * sizeof *k_names);
    k_anchor = malloc((size_t)n * sizeof *k_anchor);
    k_geno = malloc((size_t)n * N * sizeof *k_geno);

    for (int i = 0; !e && i < n; i++) {
        int r = 5 + i, m;
        double chi = 0, expect;
        if ((e = check_record(&t, r, N)) || (e = read_anchor(&t, r + n, &Anchor[i])))
            break;
        snprintf(k_names[i], sizeof k_names[i], "%s", tok(&t, r, 0));
        k_put_name(MarkerNameInt, n, i, k_names[i]);
        k_anchor[i] = Anchor[i];
        for (int c = 0; c < 9; c++)
            count[c][i] = 0;
        for (int k = 0; k < N; k++) {
            const char *g = tok(&t, r, k + 1);
            int code = 0;
            if (g[0] && !g[1]) {
                if (g[0] >= '1' && g[0] < '1' + F) code = g[0] - '0';
                else if (g[0] >= 'A' && g[0] < 'A' + F) code = g[0] - 'A' + 1;
            }
            k_geno[i * N + k] = code;
            count[code ? code - 1 : F][i]++;
        }
        m = N - count[F][i];
        missing += count[F][i];
        expect = (double)m / F;
        MarkerCategory[i] = 0;
        for (int c = 0; c < F; c++) {
            if (count[c][i]) {
                MarkerCategory[i] = MarkerCategory[i] * 10 + c + 1;
            }
            if (m) chi += (count[c][i] - expect) * (count[c][i] - expect) / expect;
        }
        ChiValue[i] = (float)chi;
        PValue[i] = m ? (float)chi_p(chi, F - 1) : 1.0f;
    }
    if (!e) {
        k_popType = v[0];
        k_mapFunction = v[1];
        k_spaceType = v[2];
        k_popSize = N;
        k_founders = F;
        k_numMarkers = n;
        k_log(t.type, "%d markers and %d lines read, %d founders; %d genotypes missing (%.2f%%). No error found.", n, N, F, missing, 100.0 * missing / ((double)n * N));
    }
    *ErrorCode = e;
    free_text(&t);
}

/*
 * CheckErrorPLQ: checks the .plq InputFileName: 7 header values (population type, mapping
 * function, marker space type, marker space unit, chromosomes C >= 1, population size N >= 1,
 * traits T >= 0), C lines "name markerCount", one line per marker "name chrIndex position", one
 * genotype record per marker (name and N founder codes), T phenotype records (trait name and N
 * numbers). Marker lines are the 3-token records after the chromosome lines (genotype records have
 * N + 1 tokens; for N = 2 the chromosome counts alone decide). ErrorCode: 0, or 100 and above when
 * the chromosome counts don't add up to the marker lines, a chrIndex lies outside 1..C, a record
 * lacks N values, a phenotype or position is not a number, or a record count differs.
 */
EXPORT void CheckErrorPLQ(int InputFileLength, const char *InputFileName, int *ErrorCode)
{
    static const int min[7] = { 1, 0, 0, 0, 1, 1, 0 };
    Text t;
    int v[7] = { 0 }, C, N, T, M = 0, L, r, e;

    e = read_text(InputFileName, &t);
    if (!e) {
        k_log(t.type, "Reading %s", base_name(InputFileName));
        e = read_head(&t, 7, v, min);
    }
    C = v[4];
    N = v[5];
    T = v[6];
    for (r = 7; !e && r < 7 + C; r++) {
        int count;
        if (r >= t.nrec)
            e = fault(&t, E_COUNT, t.rec[4].line, "the header gives %d chromosomes, the file holds %d chromosome lines.", C, r - 7);
        else if (t.rec[r].count < 2)
            e = fault(&t, E_VALUES, t.rec[r].line, "chromosome %s has no marker count.", tok(&t, r, 0));
        else if (!whole(tok(&t, r, 1), &count) || count < 0)
            e = fault(&t, E_NUMBER, t.rec[r].line, "the marker count of chromosome %s (%s) is not a whole number.", tok(&t, r, 0), tok(&t, r, 1));
        else
            M += count;
    }
    for (L = 0; !e && N + 1 != 3 && r + L < t.nrec && t.rec[r + L].count == 3; L++)
        ;
    if (N + 1 == 3) L = M;
    if (!e && L != M)
        e = fault(&t, E_CHROM, t.rec[r + L < t.nrec ? r + L : t.nrec - 1].line, "the chromosome lines give %d markers, but %d marker lines follow them.", M, L);
    for (int i = 0; !e && i < M; i++, r++) {
        int chr;
        if (!whole(tok(&t, r, 1), &chr))
            e = fault(&t, E_NUMBER, t.rec[r].line, "the chromosome index of %s (%s) is not a whole number.", tok(&t, r, 0), tok(&t, r, 1));
        else if (chr < 1 || chr > C)
            e = fault(&t, E_CHRINDEX, t.rec[r].line, "the chromosome index of %s (%d) lies outside 1..%d.", tok(&t, r, 0), chr, C);
        else if (!number(tok(&t, r, 2)))
            e = fault(&t, E_NUMBER, t.rec[r].line, "the position of %s (%s) is not a number.", tok(&t, r, 0), tok(&t, r, 2));
    }
    if (!e && t.nrec - r != M + T)
        e = fault(&t, E_COUNT, t.rec[t.nrec - 1].line, "%d genotype and %d phenotype records are expected after the marker lines, but the file holds %d records there.", M, T, t.nrec - r);
    for (int i = 0; !e && i < M + T; i++, r++) {
        if (t.rec[r].count - 1 < N)
            e = fault(&t, E_VALUES, t.rec[r].line, "%s has %d values, %d expected.", tok(&t, r, 0), t.rec[r].count - 1, N);
        for (int k = 1; !e && i >= M && k <= N; k++)
            if (!number(tok(&t, r, k)))
                e = fault(&t, E_NUMBER, t.rec[r].line, "phenotype %d of trait %s (%s) is not a number.", k, tok(&t, r, 0), tok(&t, r, k));
    }
    if (!e)
        k_log(t.type, "%d chromosomes, %d markers, %d lines and %d traits read. No error found.", C, M, N, T);
    *ErrorCode = e;
    free_text(&t);
}
