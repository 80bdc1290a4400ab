/*
 * Stand-in for the native computing kernel: the linkage-map routines (grouping, ordering,
 * rippling, moves, output) on the genotypes that CheckErrorPLM kept.
 */
#include "kernel.h"

EXPORT void MAPGrouping(int Software, int Method, int ByWhat, float ValueTH, int NumMarkers, int *Anchor, int *Group, int *ErrorCode) { }
EXPORT void MAPOrderingAll(int Software, int Method, int ByWhat, int InitialOption, int NumInitials, int OptMethod, int NumMarkers, int NumGroups, int *GroupSize, int *GroupStatus, int *GenomeStatus, int *Anchor, int *Group, int *Order, float *Position, int *ErrorCode) { }
EXPORT void MAPOrdering(int Software, int Method, int ByWhat, int InitialOption, int NumInitials, int OptMethod, int MarkersPerGroup, int *AnchorPerGroup, int *OrderPerGroup, float *PositionPerGroup, int *ErrorCode) { }
EXPORT void MAPRipplingAll(int Software, int ByWhat, int WindowSize, int NumMarkers, int NumGroups, int *GroupSize, int *GroupStatus, int *GenomeStatus, int *Group, int *Order, float *Position, int *ErrorCode) { }
EXPORT void MAPRippling(int Software, int ByWhat, int WindowSize, int MarkersPerGroup, int *OrderPerGroup, float *PositionPerGroup, int *ErrorCode) { }
EXPORT void MAPAnchorMarker(int OriginalMarkerID, int TargetAnchor, int NumGroups, int NumMarkers, int *Anchor) { }
EXPORT void MAPGroupMarkerMove(int MarkerID, int TargetGroup, int MoveOption, int NumGroups, int NumMarkers, int *NumMapped, int *NumUnlinked, int *NumDeleted, int *GroupSize, int *GroupStatus, int *Group, int *Order, float *Position) { }
EXPORT void MAPGroupMove(int GroupID, int MoveOption, int NumGroups, int NumMarkers, int *GroupSize, int *GroupStatus, int *Group, int *Order, float *Position) { }
EXPORT void MAPGroupReverse(int MarkersPerGroup, int *OrderPerGroup, float *PositionPerGroup) { }
EXPORT void PLMOutput(int PLMFileLen, const char *PLMFileName, int NumMarkers, int *Anchor, int *Group, int NumMapped, int NumUnlinked, int NumDeleted, int NumGroups, int *AllChromNameInt, int *GroupSize, int *Order, float *Position, int OutputLOD, int OutputREC, int OutputDIS) { }
