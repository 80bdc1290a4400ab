/*
 * Stand-in for the native computing kernel: the exports that no code of the program calls.
 * They exist so that every name the program binds resolves, and they do nothing.
 */
#include "kernel.h"

EXPORT void MapGroupCheck(int NumMarkers, int *NumGroups, int *Group) { }
EXPORT void BINFindNumMarkers(int Software, int InputFileL, const char *InputFileName, int *NumMarkers, int *ErrorCode) { }
EXPORT void CheckErrorBIN(int Software, int InputFileLen, const char *InputFileName, int NumMarkers, int *MarkerNameInt, int *Anchor, float *MissingRate, int *ErrorCodeDLL) { }
EXPORT void CDMFindNumMarkers(int InputFileL, const char *InputFileName, int *NumMarkers, int *ErrorCodeDLL) { }
EXPORT void CheckErrorCDM(int CDMFileLen, const char *CDMFileName, int NumMarkers, int *MarkerNameInt, int *Anchor, int *N1, int *N2, int *N3, int *N4, int *N5, int *N6, int *N7, int *N8, int *N9, int *N10, int *N11, int *N12, int *MarkerCategory, float *ChiValue, float *PValue, int *ErrorCodeDLL) { }
EXPORT void CDMAllByDefault(int CDMFileLen, const char *CDMFileName, int *ErrorCodeDLL) { }
EXPORT void CDMOutput(int CDMFileLen, const char *CDMFileName, int NumMarkers, int *Anchor, int *Group, int NumMapped, int NumUnlinked, int NumDeleted, int NumGroups, int *AllChromNameInt, int *GroupSize, int *Order, float *Position, int OutputLOD, int OutputREC, int OutputDIS) { }
EXPORT void CMPFindNumMarkers(int CMPFileLen, const char *CMPFileName, int *SpaceType, int *SpaceUnit, int *NumMaps, int *NumMarkers, int *ErrorCodeDLL) { }
EXPORT void CheckErrorCMP(int CMPFileLen, const char *CMPFileName, int NumMaps, int NumMarkers, int *MarkerNameInt, int *Anchor, int *Order, int *ErrorCodeDLL) { }
EXPORT void CMPAllByDefault(int CMPFileLen, const char *CMPFileName, int *ErrorCodeDLL) { }
EXPORT void CMPOutput(int CMPFileLen, const char *CMPFileName, int NumMarkers, int *Group, int NumMapped, int NumUnlinked, int NumDeleted, int NumGroups, int *AllChromNameInt, int *GroupSize, int *Order, float *Position, int OutputDIS) { }
EXPORT void GSPFindNumTraits(int GSPFileLen, const char *GSPFileName, int *NumTraits, int *ErrorFound) { }
EXPORT void GSPFindTraitName(int GSPFileLen, const char *GSPFileName, int NumTraits, int *TraitNameInt, int *SizeBP, int *ErrorFound) { }
EXPORT void MAPFindNumMarkers(int MAPFileLen, const char *MAPFileName, int *NumMarkers, int *ErrorCode) { }
EXPORT void CheckErrorMAP(int MAPFileLen, const char *MAPFileName, int NumMarkers, int *MarkerNameInt, int *Anchor, int *IN1, int *IN2, int *IN3, int *IN4, int *MarkerCategory, float *ChiValue, float *PValue, int *ErrorCode) { }
EXPORT void MAPAllByDefault(int MAPFileLen, const char *MAPFile, int *ErrorCode) { }
EXPORT void MAPOutput(int MAPFileLen, const char *MAPFileName, int NumMarkers, int *Anchor, int *Group, int NumMapped, int NumUnlinked, int NumDeleted, int NumGroups, int *AllChromNameInt, int *GroupSize, int *Order, float *Position, int OutputLOD, int OutputREC, int OutputDIS, int OutputSDLBIPMET) { }
EXPORT void PLMAllByDefault(int PLMFileLen, const char *PLMFile, int *ErrorCode) { }
EXPORT void CheckErrorAOV(int InputFileLength, const char *InputFileName, int *ErrorCode) { }
EXPORT void CheckErrorBIP(int InputFileLength, const char *InputFileName, int *ErrorCode) { }
EXPORT void CheckErrorCSL(int InputFileLength, const char *InputFileName, int *ErrorCode) { }
EXPORT void CheckErrorMET(int InputFileLength, const char *InputFileName, int *ErrorCode) { }
EXPORT void CheckErrorNAM(int InputFileLength, const char *InputFileName, int *ErrorCode) { }
EXPORT void CheckErrorSDL(int InputFileLength, const char *InputFileName, int *ErrorCode) { }
EXPORT void CheckErrorCDQ(int InputFileLength, const char *InputFileName, int *ErrorCode) { }
EXPORT void ToolTwoPointREC(int PopulationType, int TwoMarkerCodomID, float *N, float *RecomFreq, float *STD, float *LOD, float *Pvalue, float *Haldane, float *Kosambi) { }
