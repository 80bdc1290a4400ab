/*
 * Stand-in for the native computing kernel: the linkage-map routines (grouping, ordering,
 * rippling, moves, output) on the genotypes that CheckErrorPLM kept.
 *
 * Marker IDs in the arrays are 1-based. A flattened map lists the markers group by group
 * (group 1 first), then the unlinked ones, then the deleted ones; positions run parallel to it
 * (intervals from the previous marker when the .plm's marker space type is 1) and per-marker
 * group codes (indexed by ID - 1) are 1.. for a group, 0 for unlinked and negative for deleted.
 * Data types ("ByWhat"): 1 = LOD (higher is closer), 2 = REC, 3 = DIS.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include "kernel.h"

/* Two-point estimates of a pair of markers. */
typedef struct { double r, lod, dis; } k_pair_t;

/* A candidate link of markers i and j (0-based) with its cost, smaller is closer. */
typedef struct { double cost; int i, j; } k_link_t;

/*
 * Two-point estimates of markers a and b (0-based) over the lines where both are known: R is the
 * share of lines whose founder codes differ, r = R·k / (2(k − 1)) capped at 0.499, LOD =
 * d·log10(R/R0) + s·log10((1 − R)/(1 − R0)) with R0 = (k − 1)/k (0 when R ≥ R0), and the distance
 * in cM from r by the file's mapping function (1 Kosambi, 2 Haldane, 3 Morgan).
 */
static k_pair_t k_pair(int a, int b)
{
    const int *ga = k_geno + (size_t)a * k_popSize, *gb = k_geno + (size_t)b * k_popSize;
    int n = 0, d = 0;
    for (int l = 0; l < k_popSize; l++)
        if (ga[l] > 0 && gb[l] > 0) { n++; if (ga[l] != gb[l]) d++; }
    double k = k_founders, r0 = (k - 1) / k;
    double big_r = n > 0 ? (double)d / n : r0;
    k_pair_t p;
    p.r = big_r * k / (2 * (k - 1));
    if (p.r > 0.499) p.r = 0.499;
    p.lod = 0;
    if (big_r < r0) {
        if (d > 0) p.lod += d * log10(big_r / r0);
        if (n - d > 0) p.lod += (n - d) * log10((1 - big_r) / (1 - r0));
    }
    if (k_mapFunction == 2) p.dis = -50 * log(1 - 2 * p.r);
    else if (k_mapFunction == 3) p.dis = 100 * p.r;
    else p.dis = 25 * log((1 + 2 * p.r) / (1 - 2 * p.r));
    return p;
}

/* The cost of a pair by data type: −LOD for 1, the distance for 3, r otherwise. */
static double k_cost(int a, int b, int byWhat)
{
    k_pair_t p = k_pair(a, b);
    return byWhat == 1 ? -p.lod : byWhat == 3 ? p.dis : p.r;
}

/* The s × s cost matrix of the markers with 1-based IDs ids[0..s-1]. */
static double *k_matrix(int byWhat, int s, const int *ids)
{
    double *c = calloc((size_t)s * s + 1, sizeof *c);
    for (int i = 0; i < s; i++)
        for (int j = i + 1; j < s; j++)
            c[i * s + j] = c[j * s + i] = k_cost(ids[i] - 1, ids[j] - 1, byWhat);
    return c;
}

/* The sum of c over adjacent pairs of the arrangement p[0..s-1]. */
static double k_path(int s, const double *c, const int *p)
{
    double sum = 0;
    for (int i = 1; i < s; i++) sum += c[p[i - 1] * s + p[i]];
    return sum;
}

/*
 * Writes distances from adjacent r into pos in the loaded .plm's marker space type: intervals
 * from the previous marker for type 1, cumulative positions otherwise; the first marker at 0.
 */
static void k_positions(int s, const int *ids, float *pos)
{
    double at = 0;
    for (int i = 0; i < s; i++) {
        double step = i > 0 ? k_pair(ids[i - 1] - 1, ids[i] - 1).dis : 0;
        at = k_spaceType == 1 ? step : at + step;
        pos[i] = (float)at;
    }
}

/* Whether genotypes of numMarkers markers are loaded; logs the fault and sets error 100 if not. */
static int k_ready(int numMarkers, int *errorCode)
{
    if (k_geno && numMarkers <= k_numMarkers) { *errorCode = 0; return 1; }
    k_log("PLM", "Error: the genotypes of %d markers are not loaded.", numMarkers);
    *errorCode = 100;
    return 0;
}

static int k_find(int *parent, int x)
{
    while (parent[x] != x) x = parent[x] = parent[parent[x]];
    return x;
}

static int k_link_cmp(const void *x, const void *y)
{
    const k_link_t *a = x, *b = y;
    if (a->cost != b->cost) return a->cost < b->cost ? -1 : 1;
    if (a->i != b->i) return a->i - b->i;
    return a->j - b->j;
}

/*
 * Numbers the sets of the union-find forest: sets of at least minSize markers (and, when code is
 * given, whose root has a code above 0) get 1.. by size, largest first (ties by their first
 * marker), the others 0.
 */
static void k_number_sets(int n, int *parent, int minSize, const int *code, int *group)
{
    int *size = calloc(n + 1, sizeof *size), *num = calloc(n + 1, sizeof *num);
    for (int i = 0; i < n; i++) size[k_find(parent, i)]++;
    int next = 1;
    for (int want = n; want >= minSize && want >= 1; want--)
        for (int i = 0; i < n; i++) {
            int root = k_find(parent, i);
            if (size[root] == want && num[root] == 0 && (!code || code[root] > 0)) num[root] = next++;
        }
    for (int i = 0; i < n; i++) group[i] = num[k_find(parent, i)];
    free(size);
    free(num);
}

/*
 * Groups all markers into Group (per marker: 1.. = group, 0 = unlinked). Method 1 links pairs
 * whose LOD ≥ ValueTH (REC ≤, DIS ≤ for data types 2, 3) and takes the connected groups; method 2
 * merges the closest groups (single linkage) until (int)ValueTH groups remain; method 3 makes one
 * group per anchor code. Methods 1 and 2 join closest pairs first and never join markers anchored
 * to different groups, and a marker they leave alone is unlinked. Groups are numbered by size,
 * largest first.
 */
EXPORT void MAPGrouping(int Software, int Method, int ByWhat, float ValueTH, int NumMarkers, int *Anchor, int *Group, int *ErrorCode)
{
    if (!k_ready(NumMarkers, ErrorCode)) return;
    int n = NumMarkers;
    int *parent = malloc((n + 1) * sizeof *parent), *code = malloc((n + 1) * sizeof *code);
    for (int i = 0; i < n; i++) { parent[i] = i; code[i] = Anchor[i]; }
    if (Method == 3) {
        for (int i = 0; i < n; i++)
            for (int j = 0; j < i && Anchor[i] > 0; j++)
                if (Anchor[j] == Anchor[i]) { parent[k_find(parent, i)] = k_find(parent, j); break; }
    } else {
        k_link_t *links = malloc(((size_t)n * (n - 1) / 2 + 1) * sizeof *links);
        size_t count = 0;
        for (int i = 0; i < n; i++)
            for (int j = i + 1; j < n; j++) {
                k_pair_t p = k_pair(i, j);
                double cost = ByWhat == 1 ? -p.lod : ByWhat == 3 ? p.dis : p.r;
                if (Method == 1 && (ByWhat == 1 ? p.lod < ValueTH : cost > ValueTH)) continue;
                links[count].cost = cost;
                links[count].i = i;
                links[count].j = j;
                count++;
            }
        qsort(links, count, sizeof *links, k_link_cmp);
        int sets = n;
        for (size_t l = 0; l < count && !(Method == 2 && sets <= (int)ValueTH); l++) {
            int a = k_find(parent, links[l].i), b = k_find(parent, links[l].j);
            if (a == b || (code[a] > 0 && code[b] > 0 && code[a] != code[b])) continue;
            parent[b] = a;
            if (code[a] <= 0) code[a] = code[b];
            sets--;
        }
        free(links);
    }
    k_number_sets(n, parent, Method == 3 ? 1 : 2, Method == 3 ? code : NULL, Group);
    free(parent);
    free(code);
}

/* Puts item where it adds the least to the path seq[0..len-1] of c; returns the new length. */
static int k_insert_best(int s, const double *c, int *seq, int len, int item)
{
    int at = len;
    double best = len > 0 ? c[seq[len - 1] * s + item] : 0;
    if (len > 0 && c[item * s + seq[0]] < best) { best = c[item * s + seq[0]]; at = 0; }
    for (int i = 1; i < len; i++) {
        double add = c[seq[i - 1] * s + item] + c[item * s + seq[i]] - c[seq[i - 1] * s + seq[i]];
        if (add < best) { best = add; at = i; }
    }
    memmove(seq + at + 1, seq + at, (len - at) * sizeof *seq);
    seq[at] = item;
    return len + 1;
}

/*
 * Orders the markers with 1-based IDs ids[0..s-1] in place. Methods 1 and 2: nearest neighbour
 * from each marker in turn, the order with the best sum over adjacent pairs, improved by 2-opt.
 * Method 3: the anchored markers (anchored[i] > 0) in file order, each other marker put where it
 * fits best. Method 4: the input order.
 */
static void k_order(int method, int byWhat, int s, int *ids, const int *anchored)
{
    if (s < 2 || method == 4) return;
    double *c = k_matrix(byWhat, s, ids);
    int *best = malloc(s * sizeof *best), *cur = malloc(s * sizeof *cur), *used = malloc(s * sizeof *used);
    int len = 0;
    if (method == 3) {
        for (int i = 0; i < s; i++)
            if (anchored[i] > 0) {
                int j = len++;
                for (; j > 0 && ids[best[j - 1]] > ids[i]; j--) best[j] = best[j - 1];
                best[j] = i;
            }
        for (int i = 0; i < s; i++)
            if (anchored[i] <= 0) len = k_insert_best(s, c, best, len, i);
    } else {
        double bestSum = 0;
        for (int start = 0; start < s; start++) {
            memset(used, 0, s * sizeof *used);
            cur[0] = start;
            used[start] = 1;
            for (int k = 1; k < s; k++) {
                int next = -1;
                for (int j = 0; j < s; j++)
                    if (!used[j] && (next < 0 || c[cur[k - 1] * s + j] < c[cur[k - 1] * s + next])) next = j;
                cur[k] = next;
                used[next] = 1;
            }
            double sum = k_path(s, c, cur);
            if (start == 0 || sum < bestSum) { bestSum = sum; memcpy(best, cur, s * sizeof *cur); }
        }
        /* 2-opt: reverse best[i..j] while that shortens the path. */
        for (int improved = 1; improved;) {
            improved = 0;
            for (int i = 0; i < s - 1; i++)
                for (int j = i + 1; j < s; j++) {
                    double before = 0, after = 0;
                    if (i > 0) { before += c[best[i - 1] * s + best[i]]; after += c[best[i - 1] * s + best[j]]; }
                    if (j < s - 1) { before += c[best[j] * s + best[j + 1]]; after += c[best[i] * s + best[j + 1]]; }
                    if (after < before - 1e-9) {
                        for (int a = i, b = j; a < b; a++, b--) { int t = best[a]; best[a] = best[b]; best[b] = t; }
                        improved = 1;
                    }
                }
        }
    }
    for (int i = 0; i < s; i++) cur[i] = ids[best[i]];
    memcpy(ids, cur, s * sizeof *ids);
    free(c);
    free(best);
    free(cur);
    free(used);
}

/*
 * Orders every group of the flattened map (Order, Position; GroupSize per group) by Method (see
 * k_order; a marker counts as anchored when Anchor[ID - 1] > 0) and sets its positions. Each
 * group's status and GenomeStatus become 2.
 */
EXPORT void MAPOrderingAll(int Software, int Method, int ByWhat, int InitialOption, int NumInitials, int OptMethod, int NumMarkers, int NumGroups, int *GroupSize, int *GroupStatus, int *GenomeStatus, int *Anchor, int *Group, int *Order, float *Position, int *ErrorCode)
{
    if (!k_ready(NumMarkers, ErrorCode)) return;
    int *anchored = malloc((NumMarkers + 1) * sizeof *anchored);
    for (int g = 0, off = 0; g < NumGroups; off += GroupSize[g], g++) {
        for (int i = 0; i < GroupSize[g]; i++) anchored[i] = Anchor[Order[off + i] - 1];
        k_order(Method, ByWhat, GroupSize[g], Order + off, anchored);
        k_positions(GroupSize[g], Order + off, Position + off);
        GroupStatus[g] = 2;
    }
    *GenomeStatus = 2;
    free(anchored);
}

/* Orders one group (OrderPerGroup, anchor codes parallel to it) by Method and sets its positions. */
EXPORT void MAPOrdering(int Software, int Method, int ByWhat, int InitialOption, int NumInitials, int OptMethod, int MarkersPerGroup, int *AnchorPerGroup, int *OrderPerGroup, float *PositionPerGroup, int *ErrorCode)
{
    if (!k_ready(0, ErrorCode)) return;
    k_order(Method, ByWhat, MarkersPerGroup, OrderPerGroup, AnchorPerGroup);
    k_positions(MarkersPerGroup, OrderPerGroup, PositionPerGroup);
}

/* Rearranges p[0..n-1] into the next permutation in ascending order; 0 after the last one. */
static int k_next_perm(int *p, int n)
{
    int i = n - 2;
    while (i >= 0 && p[i] >= p[i + 1]) i--;
    if (i < 0) return 0;
    int j = n - 1;
    while (p[j] <= p[i]) j--;
    int t = p[i]; p[i] = p[j]; p[j] = t;
    for (int a = i + 1, b = n - 1; a < b; a++, b--) { t = p[a]; p[a] = p[b]; p[b] = t; }
    return 1;
}

/*
 * The cost of the pairs that touch window p..p+w-1 of the arrangement idx[0..s-1] of c when the
 * window holds win[0..w-1].
 */
static double k_window(int s, const double *c, const int *idx, int p, int w, const int *win)
{
    double sum = 0;
    if (p > 0) sum += c[idx[p - 1] * s + win[0]];
    for (int q = 1; q < w; q++) sum += c[win[q - 1] * s + win[q]];
    if (p + w < s) sum += c[win[w - 1] * s + idx[p + w]];
    return sum;
}

/*
 * Ripples the ordered markers ids[0..s-1]: slides a window of windowSize markers (at most 7)
 * along them, tries every order of the window and keeps one that lowers the sum over adjacent
 * pairs by the data type; sweeps again until a sweep improves nothing. Then sets the positions.
 */
static void k_ripple(int byWhat, int windowSize, int s, int *ids, float *pos)
{
    int w = windowSize > 7 ? 7 : windowSize;
    if (w > s) w = s;
    if (w >= 2) {
        double *c = k_matrix(byWhat, s, ids);
        int *idx = malloc(s * sizeof *idx), perm[7], win[7], keep[7];
        for (int i = 0; i < s; i++) idx[i] = i;
        for (int improved = 1; improved;) {
            improved = 0;
            for (int p = 0; p + w <= s; p++) {
                double best = k_window(s, c, idx, p, w, idx + p);
                int found = 0;
                for (int q = 0; q < w; q++) perm[q] = p + q;
                do {
                    for (int q = 0; q < w; q++) win[q] = idx[perm[q]];
                    double cand = k_window(s, c, idx, p, w, win);
                    if (cand < best - 1e-9) { best = cand; memcpy(keep, win, sizeof win); found = 1; }
                } while (k_next_perm(perm, w));
                if (found) { memcpy(idx + p, keep, w * sizeof *keep); improved = 1; }
            }
        }
        for (int i = 0; i < s; i++) idx[i] = ids[idx[i]];
        memcpy(ids, idx, s * sizeof *ids);
        free(idx);
        free(c);
    }
    k_positions(s, ids, pos);
}

/*
 * Ripples every ordered group (GroupStatus ≥ 2) of the flattened map (see k_ripple) and sets its
 * status to 3; GenomeStatus becomes 3 when a group was rippled.
 */
EXPORT void MAPRipplingAll(int Software, int ByWhat, int WindowSize, int NumMarkers, int NumGroups, int *GroupSize, int *GroupStatus, int *GenomeStatus, int *Group, int *Order, float *Position, int *ErrorCode)
{
    if (!k_ready(NumMarkers, ErrorCode)) return;
    for (int g = 0, off = 0; g < NumGroups; off += GroupSize[g], g++)
        if (GroupStatus[g] >= 2) {
            k_ripple(ByWhat, WindowSize, GroupSize[g], Order + off, Position + off);
            GroupStatus[g] = 3;
            *GenomeStatus = 3;
        }
}

/* Ripples one ordered group (see k_ripple). */
EXPORT void MAPRippling(int Software, int ByWhat, int WindowSize, int MarkersPerGroup, int *OrderPerGroup, float *PositionPerGroup, int *ErrorCode)
{
    if (!k_ready(0, ErrorCode)) return;
    k_ripple(ByWhat, WindowSize, MarkersPerGroup, OrderPerGroup, PositionPerGroup);
}

/* Sets the anchor code of marker OriginalMarkerID (1-based) to TargetAnchor. */
EXPORT void MAPAnchorMarker(int OriginalMarkerID, int TargetAnchor, int NumGroups, int NumMarkers, int *Anchor)
{
    if (OriginalMarkerID >= 1 && OriginalMarkerID <= NumMarkers) Anchor[OriginalMarkerID - 1] = TargetAnchor;
}

/*
 * Lays the flattened map out again from the slots ids/pos (n of them) and their buckets bk (0..
 * numGroups-1 = groups, numGroups = unlinked, numGroups + 1 = deleted), keeping the slots' order
 * within a bucket: rewrites Order, Position (0 for unlinked and deleted), the codes in Group and
 * GroupSize.
 */
static void k_layout(int numGroups, int n, const int *bk, const int *ids, const float *pos, int *GroupSize, int *Group, int *Order, float *Position)
{
    int k = 0;
    for (int b = 0; b < numGroups + 2; b++) {
        int start = k;
        for (int i = 0; i < n; i++)
            if (bk[i] == b) {
                Order[k] = ids[i];
                Position[k] = b < numGroups ? pos[i] : 0;
                Group[ids[i] - 1] = b < numGroups ? b + 1 : b == numGroups ? 0 : -1;
                k++;
            }
        if (b < numGroups) GroupSize[b] = k - start;
    }
}

/* Copies the flattened map into slots (see k_layout) and returns their buckets. */
static int *k_slots(int numGroups, int n, const int *Group, const int *Order, const float *Position, int *ids, float *pos)
{
    int *bk = malloc((n + 1) * sizeof *bk);
    for (int i = 0; i < n; i++) {
        int code = Group[Order[i] - 1];
        ids[i] = Order[i];
        pos[i] = Position[i];
        bk[i] = code > 0 ? code - 1 : code == 0 ? numGroups : numGroups + 1;
    }
    return bk;
}

/* The offset of group b (0-based) in the flattened map. */
static int k_offset(const int *GroupSize, int b)
{
    int off = 0;
    for (int g = 0; g < b; g++) off += GroupSize[g];
    return off;
}

/*
 * Moves the marker at 1-based slot MarkerID of the flattened map: option 1 one place up, 2 one
 * place down in its group, 3 to the end of group TargetGroup (NumGroups + 1 = unlinked,
 * NumGroups + 2 = deleted), 4 to the place in TargetGroup where it adds the least recombination
 * (to the end for unlinked or deleted). Rewrites codes, order, positions, sizes and counts, and
 * recomputes the positions of the ordered groups (status ≥ 2) it touched.
 */
EXPORT void MAPGroupMarkerMove(int MarkerID, int TargetGroup, int MoveOption, int NumGroups, int NumMarkers, int *NumMapped, int *NumUnlinked, int *NumDeleted, int *GroupSize, int *GroupStatus, int *Group, int *Order, float *Position)
{
    int n = NumMarkers, m = MarkerID - 1;
    if (m < 0 || m >= n || !k_geno) return;
    int *ids = malloc(n * sizeof *ids);
    float *pos = malloc(n * sizeof *pos);
    int *bk = k_slots(NumGroups, n, Group, Order, Position, ids, pos);
    int from = bk[m], to = from;
    if (MoveOption == 1 || MoveOption == 2) {
        int step = MoveOption == 1 ? -1 : 1, o = m + step;
        while (o >= 0 && o < n && bk[o] != from) o += step;
        if (o >= 0 && o < n) { int t = ids[o]; ids[o] = ids[m]; ids[m] = t; }
    } else if ((MoveOption == 3 || MoveOption == 4) && TargetGroup >= 1 && TargetGroup <= NumGroups + 2) {
        to = TargetGroup - 1;
        /* Take the marker out, then put it back before slot `at` (n - 1 = the end). */
        int id = ids[m];
        memmove(ids + m, ids + m + 1, (n - 1 - m) * sizeof *ids);
        memmove(pos + m, pos + m + 1, (n - 1 - m) * sizeof *pos);
        memmove(bk + m, bk + m + 1, (n - 1 - m) * sizeof *bk);
        int at = n - 1;
        if (MoveOption == 4 && to < NumGroups) {
            int len = 0, *slot = malloc(n * sizeof *slot), *seq = malloc((n + 1) * sizeof *seq);
            for (int i = 0; i < n - 1; i++)
                if (bk[i] == to) { slot[len] = i; seq[len++] = ids[i]; }
            int place = len;
            double best = 0;
            for (int i = 0; i <= len; i++) {
                double add = 0;
                if (i > 0) add += k_pair(seq[i - 1] - 1, id - 1).r;
                if (i < len) add += k_pair(id - 1, seq[i] - 1).r;
                if (i > 0 && i < len) add -= k_pair(seq[i - 1] - 1, seq[i] - 1).r;
                if (i == 0 || add < best) { best = add; place = i; }
            }
            if (place < len) at = slot[place];
            free(slot);
            free(seq);
        }
        memmove(ids + at + 1, ids + at, (n - 1 - at) * sizeof *ids);
        memmove(pos + at + 1, pos + at, (n - 1 - at) * sizeof *pos);
        memmove(bk + at + 1, bk + at, (n - 1 - at) * sizeof *bk);
        ids[at] = id;
        pos[at] = 0;
        bk[at] = to;
    }
    k_layout(NumGroups, n, bk, ids, pos, GroupSize, Group, Order, Position);
    int touched[2] = { from, to };
    for (int t = 0; t < 2; t++)
        if (touched[t] < NumGroups && GroupStatus[touched[t]] >= 2) {
            int off = k_offset(GroupSize, touched[t]);
            k_positions(GroupSize[touched[t]], Order + off, Position + off);
        }
    *NumMapped = *NumUnlinked = *NumDeleted = 0;
    for (int i = 0; i < n; i++)
        if (Group[i] > 0) (*NumMapped)++;
        else if (Group[i] == 0) (*NumUnlinked)++;
        else (*NumDeleted)++;
    free(ids);
    free(pos);
    free(bk);
}

/*
 * Swaps group GroupID (1-based) with the one before it (option 1) or after it (option 2), with
 * their markers, positions, sizes and statuses.
 */
EXPORT void MAPGroupMove(int GroupID, int MoveOption, int NumGroups, int NumMarkers, int *GroupSize, int *GroupStatus, int *Group, int *Order, float *Position)
{
    int a = GroupID - 1, b = MoveOption == 1 ? a - 1 : MoveOption == 2 ? a + 1 : a;
    if (a < 0 || a >= NumGroups || b < 0 || b >= NumGroups || a == b) return;
    int n = NumMarkers, *ids = malloc(n * sizeof *ids);
    float *pos = malloc(n * sizeof *pos);
    int *bk = k_slots(NumGroups, n, Group, Order, Position, ids, pos);
    for (int i = 0; i < n; i++)
        if (bk[i] == a) bk[i] = b;
        else if (bk[i] == b) bk[i] = a;
    int t = GroupStatus[a]; GroupStatus[a] = GroupStatus[b]; GroupStatus[b] = t;
    k_layout(NumGroups, n, bk, ids, pos, GroupSize, Group, Order, Position);
    free(ids);
    free(pos);
    free(bk);
}

/*
 * Reverses the order of one group. Each position p becomes L − p, L the largest position; for
 * marker space type 1 the first marker keeps its 0 and the intervals after it run backwards.
 */
EXPORT void MAPGroupReverse(int MarkersPerGroup, int *OrderPerGroup, float *PositionPerGroup)
{
    int s = MarkersPerGroup;
    float len = 0;
    for (int i = 0; i < s; i++) if (PositionPerGroup[i] > len) len = PositionPerGroup[i];
    for (int a = 0, b = s - 1; a <= b; a++, b--) {
        int t = OrderPerGroup[a]; OrderPerGroup[a] = OrderPerGroup[b]; OrderPerGroup[b] = t;
        if (k_spaceType == 1) continue;
        float pa = PositionPerGroup[a], pb = PositionPerGroup[b];
        PositionPerGroup[a] = len - pb;
        PositionPerGroup[b] = len - pa;
    }
    for (int a = 1, b = s - 1; k_spaceType == 1 && a < b; a++, b--) {
        float t = PositionPerGroup[a]; PositionPerGroup[a] = PositionPerGroup[b]; PositionPerGroup[b] = t;
    }
}

/* Opens <base><suffix> for writing. */
static FILE *k_create(const char *base, const char *suffix)
{
    char path[4200];
    snprintf(path, sizeof path, "%s%s", base, suffix);
    return fopen(path, "w");
}

/* Writes the founder codes of marker id (1-based) after its name, 0 for missing. */
static void k_put_genotype(FILE *f, int id)
{
    fprintf(f, "%-20s", k_names[id - 1]);
    for (int l = 0; l < k_popSize; l++) fprintf(f, " %d", k_geno[(size_t)(id - 1) * k_popSize + l]);
    fputc('\n', f);
}

/*
 * Whether PLM.par in folder dir asks for the input files for QTL mapping: the first value of its
 * 13th data line (lines that are empty or start with "!" are skipped), as PLMPar reads it; on
 * when the file or line is missing, as PLMPar's default.
 */
static int k_par_input_files(const char *dir)
{
    char path[4200], line[4096];
    snprintf(path, sizeof path, "%sPLM.par", dir);
    FILE *f = fopen(path, "r");
    if (!f) return 1;
    int flag = 1, data = 0;
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == 0 || line[0] == '!') continue;
        if (data++ == 12) { flag = atoi(line) == 1; break; }
    }
    fclose(f);
    return flag;
}

/*
 * Writes the map's result files beside the data file PLMFileName (backslashes read as slashes),
 * named after it without its extension: .sum (a header line, then per mapped marker: chromosome
 * number, chromosome name, marker name, interval from the previous marker, position, LOD with the
 * previous marker), .mtp (the mapped markers' genotypes in map order), .err (the unlinked and
 * deleted markers), EC.plm (a .plm of the mapped markers in map order, anchored to their
 * chromosome numbers), .lod / .rec / .dis (pairwise matrices of the mapped markers, when asked)
 * and .plq (the map, the genotypes and no traits, when PLM.par asks for input files). Chromosomes
 * are the non-empty groups, numbered 1.. in group order; their names come from AllChromNameInt
 * (19 codes per group, blanks inside a name written as "_").
 */
EXPORT void PLMOutput(int PLMFileLen, const char *PLMFileName, int NumMarkers, int *Anchor, int *Group, int NumMapped, int NumUnlinked, int NumDeleted, int NumGroups, int *AllChromNameInt, int *GroupSize, int *Order, float *Position, int OutputLOD, int OutputREC, int OutputDIS)
{
    int error;
    if (!k_ready(NumMarkers, &error)) return;
    char base[4096], dir[4096];
    snprintf(base, sizeof base, "%s", PLMFileName);
    for (char *p = base; *p; p++) if (*p == '\\') *p = '/';
    char *slash = strrchr(base, '/'), *dot = strrchr(base, '.');
    if (dot && (!slash || dot > slash)) *dot = 0;
    snprintf(dir, sizeof dir, "%.*s", slash ? (int)(slash - base + 1) : 0, base);

    /*
     * Chromosome number, name, interval / LOD with the previous marker and position per mapped
     * slot; Position holds intervals for marker space type 1 and positions otherwise.
     */
    int chroms = 0, *chrom = calloc(NumMapped + 1, sizeof *chrom), *chromSize = calloc(NumGroups + 1, sizeof *chromSize);
    char (*names)[CHROM_NAME_LEN + 1] = calloc(NumGroups + 1, sizeof *names);
    double *interval = calloc(NumMapped + 1, sizeof *interval), *lod = calloc(NumMapped + 1, sizeof *lod);
    double *position = calloc(NumMapped + 1, sizeof *position);
    for (int g = 0, off = 0; g < NumGroups; off += GroupSize[g], g++) {
        if (GroupSize[g] == 0) continue;
        char *name = names[chroms];
        for (int c = 0; c < CHROM_NAME_LEN; c++) name[c] = (char)AllChromNameInt[g * CHROM_NAME_LEN + c];
        for (int c = CHROM_NAME_LEN - 1; c >= 0 && (name[c] == ' ' || name[c] == 0); c--) name[c] = 0;
        for (char *p = name; *p; p++) if (*p == ' ') *p = '_';
        chromSize[chroms++] = GroupSize[g];
        for (int i = off; i < off + GroupSize[g]; i++) {
            chrom[i] = chroms;
            position[i] = k_spaceType == 1 ? (i > off ? position[i - 1] + Position[i] : 0) : Position[i];
            if (i > off) { interval[i] = position[i] - position[i - 1]; lod[i] = k_pair(Order[i - 1] - 1, Order[i] - 1).lod; }
        }
    }

    FILE *f = k_create(base, ".sum");
    if (f) {
        fprintf(f, "%-10s %-19s %-35s %12s %12s %12s\n", "Chromosome", "ChromosomeName", "Marker", "Interval", "Position", "LOD");
        for (int i = 0; i < NumMapped; i++)
            fprintf(f, "%-10d %-19s %-35s %12.4f %12.4f %12.4f\n", chrom[i], names[chrom[i] - 1], k_names[Order[i] - 1], interval[i], position[i], lod[i]);
        fclose(f);
    }
    if ((f = k_create(base, ".mtp"))) {
        fprintf(f, "! Genotypes of the mapped markers in map order\n");
        for (int i = 0; i < NumMapped; i++) k_put_genotype(f, Order[i]);
        fclose(f);
    }
    if ((f = k_create(base, ".err"))) {
        fprintf(f, "! Unlinked markers: %d\n", NumUnlinked);
        for (int i = NumMapped; i < NumMapped + NumUnlinked; i++) fprintf(f, "%-10d %s\n", Order[i], k_names[Order[i] - 1]);
        fprintf(f, "! Deleted markers: %d\n", NumDeleted);
        for (int i = NumMapped + NumUnlinked; i < NumMapped + NumUnlinked + NumDeleted; i++) fprintf(f, "%-10d %s\n", Order[i], k_names[Order[i] - 1]);
        fclose(f);
    }
    if ((f = k_create(base, "EC.plm"))) {
        fprintf(f, "! Genotypes of a pure-line population for linkage mapping\n");
        fprintf(f, "%-10d Population type\n%-10d Mapping function\n%-10d Marker space type\n%-10d Number of markers\n%-10d Population size\n",
            k_popType, k_mapFunction, k_spaceType, NumMapped, k_popSize);
        fprintf(f, "! Marker types (founder codes)\n");
        for (int i = 0; i < NumMapped; i++) k_put_genotype(f, Order[i]);
        fprintf(f, "! Anchor information (0 = none)\n");
        for (int i = 0; i < NumMapped; i++) fprintf(f, "%-20s %d\n", k_names[Order[i] - 1], chrom[i]);
        fclose(f);
    }
    const char *suffix[3] = { ".lod", ".rec", ".dis" };
    int asked[3] = { OutputLOD, OutputREC, OutputDIS };
    for (int t = 0; t < 3; t++) {
        if (!asked[t] || !(f = k_create(base, suffix[t]))) continue;
        fprintf(f, "! Pairwise %s of the mapped markers in map order\n", t == 0 ? "LOD" : t == 1 ? "recombination frequencies" : "distances (cM)");
        for (int i = 0; i < NumMapped; i++) {
            fprintf(f, "%-20s", k_names[Order[i] - 1]);
            for (int j = 0; j < NumMapped; j++) {
                k_pair_t p = k_pair(Order[i] - 1, Order[j] - 1);
                fprintf(f, " %10.4f", i == j ? 0 : t == 0 ? p.lod : t == 1 ? p.r : p.dis);
            }
            fputc('\n', f);
        }
        fclose(f);
    }
    if (k_par_input_files(dir) && (f = k_create(base, ".plq"))) {
        fprintf(f, "! QTL mapping in a pure-line population\n");
        fprintf(f, "%-10d Population type\n%-10d Mapping function\n%-10d Marker space type\n%-10d Marker space unit\n%-10d Number of chromosomes\n%-10d Population size\n%-10d Number of traits\n",
            k_popType, k_mapFunction, k_spaceType, 1, chroms, k_popSize, 0);
        fprintf(f, "! Chromosomes: name, number of markers\n");
        for (int c = 0; c < chroms; c++) fprintf(f, "%-20s %d\n", names[c], chromSize[c]);
        fprintf(f, "! Markers: name, chromosome, position\n");
        for (int i = 0; i < NumMapped; i++)
            fprintf(f, "%-20s %-10d %.4f\n", k_names[Order[i] - 1], chrom[i], k_spaceType == 1 ? interval[i] : position[i]);
        fprintf(f, "! Marker types (founder codes)\n");
        for (int i = 0; i < NumMapped; i++) k_put_genotype(f, Order[i]);
        fclose(f);
    }
    free(chrom);
    free(chromSize);
    free(names);
    free(interval);
    free(position);
    free(lod);
}
