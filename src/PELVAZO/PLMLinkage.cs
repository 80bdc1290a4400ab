/*
 * Drives a marker-linkage workflow over the marker set held by mapFile: grouping markers into
 * chromosomes, ordering and rippling them, moving markers or groups by hand, and writing the
 * result. Most operations flatten the current state into arrays indexed by 1-based marker id, call
 * a mapFile routine that fills or rewrites those arrays in place, then rebuild chromosomes,
 * unlinkedMarkers and delMarkers from them. In those arrays a positive value is a 1-based group
 * number, 0 marks an unlinked marker and a negative value a deleted one. GetData must run before
 * grouping so mapPar and anchorID hold the loaded settings, and Group must run before the
 * ordering, rippling, move and output steps have chromosomes to work on.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PELVAZO
{
    public class PLMLinkage
    {
        /// <summary>
        /// Source of marker names, marker count, anchors and the routines every step calls; its
        /// errorNum field is passed by reference so each call can report a status into it.
        /// </summary>
        public PLMFile mapFile;
        /// <summary>
        /// Method choices and thresholds read by Group, OrderAll, Order, the rippling methods,
        /// Output and GetStepType; replaced wholesale by GetData.
        /// </summary>
        public PLMPar mapPar;
        /// <summary>
        /// Anchor groups as lists of 1-based marker ids; list index k holds anchor group k+1, and
        /// Order assumes that index lines up with the chromosome index.
        /// </summary>
        public List<List<int>> anchorID;
        /// <summary>
        /// Current linkage groups in group-number order, so chromosomes[i] is group i+1 in every
        /// flattened array.
        /// </summary>
        public List<ChrData> chromosomes;
        /// <summary>
        /// 1-based ids of markers whose group value is 0; rebuilt as a side effect of GetList after
        /// each step that reads back group arrays.
        /// </summary>
        public List<int> unlinkedMarkers;
        /// <summary>
        /// 1-based ids of markers whose group value is negative; rebuilt by GetList alongside
        /// unlinkedMarkers.
        /// </summary>
        public List<int> delMarkers;

        /// <summary>
        /// Starts with empty collections and fresh mapFile and mapPar objects, so nothing can be
        /// grouped until data is loaded and GetData is called.
        /// </summary>
        public PLMLinkage()
        {
            mapFile = new PLMFile();
            mapPar = new PLMPar();
            chromosomes = new List<ChrData>();
            unlinkedMarkers = new List<int>();
            delMarkers = new List<int>();
            anchorID = new List<List<int>>();
        }

        /// <summary>
        /// Forwards the shutdown to mapFile; call it once when the linkage work is finished.
        /// </summary>
        public void CloseDll()
        {
            mapFile.CloseFortran();
        }

        /// <summary>
        /// Copies the parameter object from mapFile and turns mapFile.anchor, a per-marker anchor
        /// group number, into per-group id lists; marker ids with a value of 0 or less join no
        /// anchor group.
        /// </summary>
        public void GetData()
        {
            mapPar = (PLMPar)mapFile.GetParClass();
            anchorID = GetAnchorList(mapFile.anchor);
        }

        /// <summary>
        /// Resets the result collections but keeps anchorID and mapPar, so a new Group run starts
        /// from the same anchors and settings.
        /// </summary>
        public void ClearData()
        {
            chromosomes = new List<ChrData>();
            unlinkedMarkers = new List<int>();
            delMarkers = new List<int>();
            mapFile.ClearData(false);
        }

        /// <summary>
        /// Sets genomeStatus to 1 and replaces every chromosome with the groups returned by
        /// MAPGROUPING; any earlier ordering, positions and attributes are discarded.
        /// </summary>
        public void Group(ref int genomeStatus)
        {
            genomeStatus = 1;

            // inp_soflgtype and inp_value default to 1 and are only overridden for grouping
            // methods 1 and 2; other methods send those defaults.
            int inp_groupType = mapPar.groupingMethod;
            int inp_soflgtype = 1;
            float inp_value = 1;
            // Threshold grouping picks the threshold matching its data type; for example
            // byThresholdDataType 2 sends valueOfThresholdREC, and an unknown type leaves
            // inp_value at 1.
            if (mapPar.groupingMethod == 1)
            {
                inp_soflgtype = mapPar.byThresholdDataType;
                if (mapPar.byThresholdDataType == 1)
                {
                    inp_value = Convert.ToSingle(mapPar.valueOfThresholdLOD);
                }
                else if (mapPar.byThresholdDataType == 2)
                {
                    inp_value = Convert.ToSingle(mapPar.valueOfThresholdREC);
                }
                else if (mapPar.byThresholdDataType == 3)
                {
                    inp_value = Convert.ToSingle(mapPar.valueOfThresholdDIS);
                }
            }
            else if (mapPar.groupingMethod == 2)
            {
                inp_soflgtype = mapPar.byGroupDataType;
                inp_value = Convert.ToSingle(mapPar.groupNumber);
            }
            int inp_maknum = mapFile.numberOfMarkers;

            // Anchors go in as one group number per marker, with 0 for markers in no anchor group.
            int[] inp_anchor = GetAnchor(anchorID);
            // Filled by MAPGROUPING with one group value per marker, indexed by marker id minus
            // one.
            int[] out_group = new int[inp_maknum];

            mapFile.MAPGROUPING(TypeSoftware.SoftwareGAPL, inp_groupType, inp_soflgtype, inp_value, inp_maknum, inp_anchor, out_group, ref mapFile.errorNum);

            string stepType = GetStepType(genomeStatus);
            // Passing no order keeps each group's ids ascending; this call also refills
            // unlinkedMarkers and delMarkers from the values 0 and below.
            List<List<int>> output = GetList(out_group, null);

            // totalOutNum only accumulates the grouped marker count and is not read afterwards.
            int totalOutNum = 0;
            chromosomes.Clear();
            for (int i = 0; i < output.Count; i++)
            {
                ChrData nChrData = new ChrData();
                nChrData.Stepnum = genomeStatus;
                // Names are numbered from 1 in group order, so group 3 becomes Chromosome3.
                nChrData.ChrName = "Chromosome" + (i + 1).ToString();
                nChrData.MarkerId = output[i];
                for (int li = 0; li < nChrData.MarkerId.Count; li++)
                {
                    // Marker ids are 1-based while markerNames is 0-based.
                    int mid = nChrData.MarkerId[li] - 1;
                    nChrData.MarkerNames.Add(mapFile.markerNames[mid]);
                }
                totalOutNum += output[i].Count;
                // Dis is left as created, so these groups carry no positions until an ordering
                // step fills them.
                nChrData.Attribute = nChrData.Attribute + stepType;

                chromosomes.Add(nChrData);
            }
        }

        /// <summary>
        /// Orders every chromosome in one call; genomeStatus is set to 2 first and may be changed
        /// again by the routine through its ref parameter.
        /// </summary>
        public void OrderAll(ref int genomeStatus)
        {
            genomeStatus = 2;

            // With no chromosomes there is nothing to order; genomeStatus has already been set to
            // 2 by then.
            if (chromosomes.Count == 0)
            {
                return;
            }

            int orderingMethod = mapPar.orderingMethod;
            // Defaults used when orderingMethod is not 1, 2 or 3; only k-optimality (method 2)
            // also sends the initial order, neighbour count and improvement algorithm from mapPar.
            int ordersofltp = 2;
            int inp_rt = 1;
            int inp_Vnn = 5;
            int inp_inmeth = 3;

            if (mapPar.orderingMethod == 1)
            {
                ordersofltp = mapPar.seriationDataType;
            }
            else if (mapPar.orderingMethod == 2)
            {
                ordersofltp = mapPar.kOptimalityDataType;
                inp_rt = mapPar.initialOrder;
                inp_Vnn = mapPar.nearestNeighboringNumber;
                inp_inmeth = mapPar.improvementAlgorithm;
            }
            else if (mapPar.orderingMethod == 3)
            {
                ordersofltp = mapPar.anchorOrderDataType;
            }

            int inp_maknum = mapFile.markerNames.Count;
            int inp_groNum = chromosomes.Count;
            // Per-group marker counts and step numbers sent alongside the flat arrays; every step
            // number starts as the genomeStatus value 2.
            int[] inp_marnum = new int[inp_groNum];
            int[] inp_staNum = new int[inp_groNum];

            int[] inp_anchor = GetAnchor(anchorID);
            int[] out_group = new int[inp_maknum];
            int[] out_markerId = new int[inp_maknum];
            float[] out_position = new float[inp_maknum];
            int[] groupOption = new int[inp_maknum];

            // Packs markers group by group, then unlinked, then deleted, so out_markerId lists
            // every marker once and groups occupy consecutive slots in chromosome order.
            int inum = 0;
            for (int i = 0; i < chromosomes.Count; i++)
            {
                int temmarkernum = chromosomes[i].MarkerId.Count;
                inp_marnum[i] = temmarkernum;
                inp_staNum[i] = genomeStatus;

                for (int k = 0; k < temmarkernum; k++)
                {
                    groupOption[inum] = i + 1;
                    out_markerId[inum] = chromosomes[i].MarkerId[k];
                    // Positions are copied only when Dis has exactly one entry per marker;
                    // otherwise those slots stay 0.
                    if (chromosomes[i].Dis != null && chromosomes[i].Dis.Count == temmarkernum)
                    {
                        out_position[inum] = Convert.ToSingle(chromosomes[i].Dis[k]);
                    }
                    inum++;
                }
            }

            for (int i = 0; i < unlinkedMarkers.Count; i++)
            {
                groupOption[inum] = 0;
                out_markerId[inum] = unlinkedMarkers[i];
                inum++;
            }

            for (int i = 0; i < delMarkers.Count; i++)
            {
                groupOption[inum] = -1;
                out_markerId[inum] = delMarkers[i];
                inum++;
            }

            // Converts the packed order into a per-marker group array; e.g. if slot 0 holds marker
            // 7 of group 1, out_group[6] becomes 1. This assumes the three lists together hold
            // each marker id exactly once, because an unfilled slot keeps id 0 and would index -1.
            for (int i = 0; i < inp_maknum; i++)
            {
                int ultimarNum = out_markerId[i] - 1;
                out_group[ultimarNum] = groupOption[i];
            }

            mapFile.MAPORDERINGALL(TypeSoftware.SoftwareGAPL, orderingMethod, ordersofltp, inp_rt, inp_Vnn, 
                inp_inmeth, inp_maknum, inp_groNum, inp_marnum, inp_staNum, ref genomeStatus, inp_anchor, 
                out_group, out_markerId, out_position, ref mapFile.errorNum);

            // The possibly updated genomeStatus chooses the attribute text, while inp_staNum, as
            // returned by the routine, gives each chromosome its step number.
            GetListData(genomeStatus, out_group, out_markerId, out_position, inp_staNum);
        }

        /// <summary>
        /// Orders only chromosome num, leaving the other groups and the unlinked and deleted lists
        /// untouched.
        /// </summary>
        public void Order(int num)
        {
            // Skips groups that were never grouped (Stepnum below 1) and empty groups, which would
            // give the routine zero-length arrays.
            if (chromosomes[num].Stepnum < 1)
            {
                return;
            }

            if (chromosomes[num].MarkerId.Count == 0)
            {
                return;
            }

            int orderingMethod = mapPar.orderingMethod;
            // Here the fallback data type is 3 rather than the 2 used by OrderAll.
            int ordersofltp = 3;
            int inp_rt = 1;
            int inp_Vnn = 5;
            int inp_inmeth = 3;

            if (mapPar.orderingMethod == 1)
            {
                ordersofltp = mapPar.seriationDataType;
            }
            else if (mapPar.orderingMethod == 2)
            {
                ordersofltp = mapPar.kOptimalityDataType;
                inp_rt = mapPar.initialOrder;
                inp_Vnn = mapPar.nearestNeighboringNumber;
                inp_inmeth = mapPar.improvementAlgorithm;
            }
            else if (mapPar.orderingMethod == 3)
            {
                ordersofltp = mapPar.anchorOrderDataType;
            }
            int inp_maknum = chromosomes[num].MarkerId.Count;
            int[] out_group = new int[inp_maknum];
            int[] out_markerId = new int[inp_maknum];
            float[] out_position = new float[inp_maknum];
            for (int i = 0; i < chromosomes[num].MarkerId.Count; i++)
            {
                int tem = chromosomes[num].MarkerId[i];
                out_markerId[i] = tem;
                if (chromosomes[num].Dis != null && chromosomes[num].Dis.Count == chromosomes[num].MarkerId.Count)
                {
                    out_position[i] = Convert.ToSingle(chromosomes[num].Dis[i]);
                }

                // Marks which markers of this group are anchors: an anchor in anchor group num+1
                // gets num+1, any other marker 0; without a matching anchor group all stay 0.
                if (anchorID != null && anchorID.Count > num)
                {
                    if (anchorID[num].Contains(tem)) out_group[i] = num + 1;
                    else out_group[i] = 0;
                }
            }

            mapFile.MAPORDERING(TypeSoftware.SoftwareGAPL, orderingMethod, ordersofltp, inp_rt, inp_Vnn,
                inp_inmeth, inp_maknum, out_group, out_markerId, out_position, ref mapFile.errorNum);

            // The routine returns the new order and positions in out_markerId and out_position, so
            // the lists are rebuilt from those arrays in their returned order.
            chromosomes[num].MarkerId.Clear();
            chromosomes[num].MarkerNames.Clear();
            chromosomes[num].Dis.Clear();

            for (int i = 0; i < inp_maknum; i++)
            {
                chromosomes[num].MarkerId.Add(out_markerId[i]);
                chromosomes[num].Dis.Add(out_position[i]);
            }
            chromosomes[num].MarkerNames = GetNames(chromosomes[num].MarkerId);
            chromosomes[num].Attribute += GetStepType(2);
            // Attribute gains the ordering label and the step is forced to 2 whatever the stored
            // status was.
            chromosomes[num].Stepnum = 2;
        }

        /// <summary>
        /// Ripples every chromosome in one call; unlike OrderAll, genomeStatus is not set first, so
        /// each group is sent the caller's current status.
        /// </summary>
        public void RipplingAll(ref int genomeStatus)
        {
            if (chromosomes.Count == 0)
            {
                return;
            }

            // The criterion and window size come straight from mapPar and also feed the ripple
            // label built by GetStepType(3).
            int inp_rpltp = mapPar.rippleCriteria;
            int inp_winsz = mapPar.windowSize;
            int inp_maknum = mapFile.markerNames.Count;
            int inp_groNum = chromosomes.Count;
            int[] inp_marnum = new int[inp_groNum];
            int[] inp_staNum = new int[inp_groNum];

            int[] out_group = new int[inp_maknum];
            int[] out_markerId = new int[inp_maknum];
            float[] out_position = new float[inp_maknum];
            int[] groupOption = new int[inp_maknum];

            // Same packing as OrderAll: grouped markers in chromosome order, then unlinked, then
            // deleted, with positions only where Dis matches the marker count.
            int inum = 0;
            for (int i = 0; i < chromosomes.Count; i++)
            {
                int temmarkernum = chromosomes[i].MarkerId.Count;
                inp_marnum[i] = temmarkernum;
                inp_staNum[i] = genomeStatus;

                for (int k = 0; k < temmarkernum; k++)
                {
                    groupOption[inum] = i + 1;
                    out_markerId[inum] = chromosomes[i].MarkerId[k];
                    if (chromosomes[i].Dis != null && chromosomes[i].Dis.Count == temmarkernum)
                    {
                        out_position[inum] = Convert.ToSingle(chromosomes[i].Dis[k]);
                    }
                    inum++;
                }
            }

            for (int i = 0; i < unlinkedMarkers.Count; i++)
            {
                groupOption[inum] = 0;
                out_markerId[inum] = unlinkedMarkers[i];
                inum++;
            }

            for (int i = 0; i < delMarkers.Count; i++)
            {
                groupOption[inum] = -1;
                out_markerId[inum] = delMarkers[i];
                inum++;
            }

            // Builds the per-marker group array from the packed order; it needs every marker id to
            // appear exactly once.
            for (int i = 0; i < inp_maknum; i++)
            {
                int ultimarNum = out_markerId[i] - 1;
                out_group[ultimarNum] = groupOption[i];
            }

            mapFile.MAPRIPPLINGALL(TypeSoftware.SoftwareGAPL, inp_rpltp, inp_winsz, inp_maknum, inp_groNum,
                inp_marnum, inp_staNum, ref genomeStatus, out_group, out_markerId, out_position, ref mapFile.errorNum);

            // Rebuilds all chromosomes from the rippled arrays, appending the ripple label chosen
            // by the returned genomeStatus.
            GetListData(genomeStatus, out_group, out_markerId, out_position, inp_staNum);
        }

        /// <summary>
        /// Ripples one chromosome in place; groups with two or fewer markers are left unchanged.
        /// </summary>
        public void Rippling(int num)
        {
            if (chromosomes[num].Stepnum < 1)
            {
                return;
            }

            if (chromosomes[num].MarkerId.Count <= 2)
            {
                return; ;
            }

            int inp_rpltp = mapPar.rippleCriteria;
            int inp_winsz = mapPar.windowSize;
            int inp_maknum = chromosomes[num].MarkerId.Count;

            // Only ids and positions are sent; no group or anchor array is needed for a single
            // group.
            int[] out_markerId = new int[inp_maknum];
            float[] out_position = new float[inp_maknum];

            for (int i = 0; i < chromosomes[num].MarkerId.Count; i++)
            {
                out_markerId[i] = chromosomes[num].MarkerId[i];
                if (chromosomes[num].Dis != null && chromosomes[num].Dis.Count == chromosomes[num].MarkerId.Count)
                {
                    out_position[i] = Convert.ToSingle(chromosomes[num].Dis[i]);
                }
            }

            mapFile.MAPRIPPLING(TypeSoftware.SoftwareGAPL, inp_rpltp, inp_winsz, inp_maknum,
                out_markerId, out_position, ref mapFile.errorNum);

            // Lists are refilled in the order the routine returned, then names are looked up again
            // from the new ids.
            chromosomes[num].MarkerId.Clear();
            chromosomes[num].MarkerNames.Clear();
            chromosomes[num].Dis.Clear();

            for (int i = 0; i < inp_maknum; i++)
            {
                chromosomes[num].MarkerId.Add(out_markerId[i]);
                chromosomes[num].Dis.Add(out_position[i]);
            }
            chromosomes[num].MarkerNames = GetNames(chromosomes[num].MarkerId);
            chromosomes[num].Attribute += GetStepType(3);
            // Attribute gains the ripple label and the step becomes 3.
            chromosomes[num].Stepnum = 3;
        }

        /// <summary>
        /// Writes the current grouping to output under the path prefix from mapFile, sending the
        /// grouped, unlinked and deleted markers plus chosen matrix flags; nothing is written when
        /// there are no chromosomes.
        /// </summary>
        public void Output()
        {
            if (chromosomes.Count == 0)
            {
                return;
            }

            string inp_prefix = mapFile.filePath;
            // The prefix is passed with a length from GetL rather than as a managed string alone.
            int inp_prelen = mapFile.GetL(inp_prefix);
            int inp_maknum = mapFile.numberOfMarkers;

            int[] inp_anchor = GetAnchor(anchorID);
            int[] out_group = new int[inp_maknum];
            // outnum counts grouped markers only; unNum and delNum carry the sizes of the other
            // two blocks in the packed arrays.
            int outnum = 0;
            int unNum = unlinkedMarkers.Count;
            int delNum = delMarkers.Count;

            int inp_groNum = chromosomes.Count;

            List<char[]> out_groName = new List<char[]>();
            int[] out_marnum = new int[inp_groNum];
            int[] out_markerID = new int[inp_maknum];
            float[] out_position = new float[inp_maknum];

            // Boolean options become integer flags through GetIntBool for the routine call.
            int isLODmatrix = mapFile.GetIntBool(mapPar.isLODmatrix);
            int isRecombination = mapFile.GetIntBool(mapPar.isRecombination);
            int isDistancematrix = mapFile.GetIntBool(mapPar.isDistancematrix);
            int isInputFile = mapFile.GetIntBool(mapPar.isInputFiles);

            int[] groupOption = new int[inp_maknum];

            int inum = 0;
            for (int i = 0; i < chromosomes.Count; i++)
            {
                int temmarkernum = chromosomes[i].MarkerId.Count;
                // Each name is padded or cut to the fixed length the native writer expects per group.
                out_groName.Add(chromosomes[i].ChrName.PadRight(mapFile.dataChromosomeNameLen).Substring(0, mapFile.dataChromosomeNameLen).ToCharArray());
                out_marnum[i] = temmarkernum;
                outnum += temmarkernum;

                for (int k = 0; k < temmarkernum; k++)
                {
                    groupOption[inum] = i + 1;
                    out_markerID[inum] = chromosomes[i].MarkerId[k];
                    if (chromosomes[i].Dis != null && chromosomes[i].Dis.Count == temmarkernum)
                    {
                        out_position[inum] = Convert.ToSingle(chromosomes[i].Dis[k]);
                    }
                    inum++;
                }
            }

            // Unlinked and deleted markers follow the grouped ones with position 0.
            for (int i = 0; i < unlinkedMarkers.Count; i++)
            {
                groupOption[inum] = 0;
                out_markerID[inum] = unlinkedMarkers[i];
                out_position[inum] = 0;
                inum++;
            }

            for (int i = 0; i < delMarkers.Count; i++)
            {
                groupOption[inum] = -1;
                out_markerID[inum] = delMarkers[i];
                out_position[inum] = 0;
                inum++;
            }

            // Per-marker group values are derived from the packed order; every marker id must
            // appear exactly once across the three blocks.
            for (int i = 0; i < inp_maknum; i++)
            {
                int ultimarNum = out_markerID[i] - 1;
                out_group[ultimarNum] = groupOption[i];
            }

            int[] out_groNameInt;
            // Group names go over as a flat array of character codes, dataChromosomeNameLen slots
            // per group; e.g. with length 20, group 2's third character lands at index 1*20+2 =
            // 22.
            out_groNameInt = new int[inp_groNum * mapFile.dataChromosomeNameLen];
            for (int i = 0; i < out_groName.Count; i++)
            {
                for (int j = 0; j < out_groName[i].Length; j++)
                {
                    ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                    // Each character is encoded on its own and only the first byte is kept, so
                    // every name slot holds one ASCII code.
                    int intAsciiCode = (int)asciiEncoding.GetBytes(out_groName[i][j].ToString())[0];
                    out_groNameInt[i * mapFile.dataChromosomeNameLen + j] = intAsciiCode;
                }
            }
            mapFile.PLMOUTPUT(inp_prelen, inp_prefix, inp_maknum, inp_anchor, out_group, outnum, unNum, delNum, inp_groNum,
                out_groNameInt, out_marnum, out_markerID, out_position, isLODmatrix, isRecombination, isDistancematrix);
        }

        /// <summary>
        /// Moves one marker into another anchor group: anchors are flattened to one value per
        /// marker, the routine rewrites that array in place, and anchorID is rebuilt from it.
        /// </summary>
        public void AnchorMarkerMove(int markerID, int targetAnchor)
        {
            // This count is taken before GetAnchor drops empty anchor groups and renumbers the
            // rest.
            int inp_ach = anchorID.Count;
            int inp_maknum = mapFile.numberOfMarkers;
            int[] inp_anchor = GetAnchor(anchorID);

            mapFile.MAPANCHORMARKER(markerID, targetAnchor, inp_ach, inp_maknum, inp_anchor);

            anchorID = GetAnchorList(inp_anchor);
        }

        /// <summary>
        /// Moves one marker between groups, or to unlinked or deleted, according to targetGroup and
        /// moveOption, then rebuilds every chromosome from the arrays the routine returns.
        /// </summary>
        public void GroupMarkerMove(int markerID, int targetGroup, int moveOption)
        {
            int inp_groNum = chromosomes.Count;
            int inp_maknum = mapFile.numberOfMarkers;
            // Starts as the number of grouped markers and, with unNum and delNum, is passed by
            // reference so the routine can return updated block sizes.
            int inp_isAdded = 0;
            int unNum = unlinkedMarkers.Count;
            int delNum = delMarkers.Count;
            int[] inp_marnum = new int[inp_groNum];
            int[] inp_stanum = new int[inp_groNum];
            int[] out_group = new int[inp_maknum];
            int[] out_markerID = new int[inp_maknum];
            float[] out_position = new float[inp_maknum];
            // 1-based slot of the marker in the packed array, not its id; e.g. with groups of 3
            // and 2 markers, the second marker of group 2 sits at slot 4 and is sent as 5. It
            // stays 0 if the id is in none of the lists.
            int inp_markerID = 0;
            int[] groupOption = new int[inp_maknum];
            int inum = 0;

            for (int i = 0; i < chromosomes.Count; i++)
            {
                int temmarkernum = chromosomes[i].MarkerId.Count;
                inp_marnum[i] = temmarkernum;
                // Each group's own step number is sent here, unlike OrderAll and RipplingAll,
                // which send one shared status.
                inp_stanum[i] = chromosomes[i].Stepnum;
                inp_isAdded += temmarkernum;

                for (int k = 0; k < temmarkernum; k++)
                {
                    groupOption[inum] = i + 1;
                    out_markerID[inum] = chromosomes[i].MarkerId[k];
                    if (out_markerID[inum] == markerID)
                    {
                        inp_markerID = inum + 1;
                    }

                    if (chromosomes[i].Dis != null && chromosomes[i].Dis.Count == temmarkernum)
                    {
                        out_position[inum] = Convert.ToSingle(chromosomes[i].Dis[k]);
                    }
                    inum++;
                }
            }

            for (int i = 0; i < unlinkedMarkers.Count; i++)
            {
                groupOption[inum] = 0;
                out_markerID[inum] = unlinkedMarkers[i];
                if (out_markerID[inum] == markerID)
                {
                    inp_markerID = inum + 1;
                }
                out_position[inum] = 0;
                inum++;
            }

            for (int i = 0; i < delMarkers.Count; i++)
            {
                groupOption[inum] = -1;
                out_markerID[inum] = delMarkers[i];
                if (out_markerID[inum] == markerID)
                {
                    inp_markerID = inum + 1;
                }
                out_position[inum] = 0;
                inum++;
            }

            for (int i = 0; i < inp_maknum; i++)
            {
                int ultimarNum = out_markerID[i] - 1;
                out_group[ultimarNum] = groupOption[i];
            }

            mapFile.MAPGROUPMARKERMOVE(inp_markerID, targetGroup, moveOption, inp_groNum, inp_maknum, 
                ref inp_isAdded, ref unNum, ref delNum,
                inp_marnum, inp_stanum, out_group, out_markerID, out_position);

            // The returned group values set each group's size and the returned packed ids set the
            // order within it; this also refreshes unlinkedMarkers and delMarkers.
            List<List<int>> output = GetList(out_group, out_markerID);

            int num = 0;
            // Chromosome i is overwritten by returned group i, so the loop relies on the result
            // having no more groups than chromosomes holds.
            for (int i = 0; i < output.Count; i++)
            {
                chromosomes[i].Stepnum = inp_stanum[i];
                chromosomes[i].MarkerId = output[i];
                chromosomes[i].MarkerNames.Clear();
                for (int k = 0; k < chromosomes[i].MarkerId.Count; k++)
                {
                    int ultimarNum = chromosomes[i].MarkerId[k] - 1;
                    chromosomes[i].MarkerNames.Add(mapFile.markerNames[ultimarNum]);
                }
                chromosomes[i].Dis.Clear();
                // Positions are kept only for groups past step 1; they are read from consecutive
                // packed slots, since num advances by each group's size.
                if (chromosomes[i].Stepnum > 1)
                {
                    for (int j = num; j < num + chromosomes[i].MarkerId.Count; j++)
                    {
                        chromosomes[i].Dis.Add(out_position[j]);
                    }
                }
                num += output[i].Count;
            }
        }

        /// <summary>
        /// Moves a whole group as chosen by groupNum and moveOption, then rebuilds chromosomes,
        /// unlinkedMarkers and delMarkers from the returned arrays like GroupMarkerMove.
        /// </summary>
        public void GroupMove(int groupNum, int moveOption)
        {
            int inp_maknum = mapFile.numberOfMarkers;
            int inp_groNum = chromosomes.Count;
            int[] inp_marnum = new int[inp_groNum];
            int[] inp_stanum = new int[inp_groNum];
            int[] out_group = new int[inp_maknum];
            int[] out_markerID = new int[inp_maknum];
            float[] out_position = new float[inp_maknum];
            int[] groupOption = new int[inp_maknum];
            int inum = 0;

            // Same packing as the other whole-map operations, with each group's own step number in
            // inp_stanum.
            for (int i = 0; i < chromosomes.Count; i++)
            {
                int temmarkernum = chromosomes[i].MarkerId.Count;
                inp_marnum[i] = temmarkernum;
                inp_stanum[i] = chromosomes[i].Stepnum;

                for (int k = 0; k < temmarkernum; k++)
                {
                    groupOption[inum] = i + 1;
                    out_markerID[inum] = chromosomes[i].MarkerId[k];

                    if (chromosomes[i].Dis != null && chromosomes[i].Dis.Count == temmarkernum)
                    {
                        out_position[inum] = Convert.ToSingle(chromosomes[i].Dis[k]);
                    }
                    inum++;
                }
            }

            for (int i = 0; i < unlinkedMarkers.Count; i++)
            {
                groupOption[inum] = 0;
                out_markerID[inum] = unlinkedMarkers[i];
                out_position[inum] = 0;
                inum++;
            }

            for (int i = 0; i < delMarkers.Count; i++)
            {
                groupOption[inum] = -1;
                out_markerID[inum] = delMarkers[i];
                out_position[inum] = 0;
                inum++;
            }

            for (int i = 0; i < inp_maknum; i++)
            {
                int ultimarNum = out_markerID[i] - 1;
                out_group[ultimarNum] = groupOption[i];
            }

            mapFile.MAPGROUPMOVE(groupNum, moveOption, inp_groNum, inp_maknum, 
                inp_marnum, inp_stanum, out_group, out_markerID, out_position);

            // Group membership comes from the returned per-marker array and the order within each
            // group from the returned packed ids.
            List<List<int>> output = GetList(out_group, out_markerID);

            int num = 0;
            for (int i = 0; i < output.Count; i++)
            {
                chromosomes[i].Stepnum = inp_stanum[i];
                chromosomes[i].MarkerId = output[i];
                chromosomes[i].MarkerNames.Clear();
                for (int k = 0; k < chromosomes[i].MarkerId.Count; k++)
                {
                    int ultimarNum = chromosomes[i].MarkerId[k] - 1;
                    chromosomes[i].MarkerNames.Add(mapFile.markerNames[ultimarNum]);
                }
                chromosomes[i].Dis.Clear();
                // Only groups past step 1 get positions back, read from the consecutive slots that
                // group occupies.
                if (chromosomes[i].Stepnum > 1)
                {
                    for (int j = num; j < num + chromosomes[i].MarkerId.Count; j++)
                    {
                        chromosomes[i].Dis.Add(out_position[j]);
                    }
                }
                num += output[i].Count;
            }
        }

        /// <summary>
        /// Reverses one chromosome through MAPGROUPREVERSE, then reloads its ids and positions in
        /// the returned order; Stepnum is left unchanged.
        /// </summary>
        public void GroupReverse(int num)
        {
            if (chromosomes[num].Stepnum < 1)
            {
                return;
            }

            // Positions go in only when Dis matches the marker count; otherwise zeros are sent and
            // then stored back as the new Dis.
            int inp_marnum = chromosomes[num].MarkerId.Count;
            int[] out_markerID = new int[inp_marnum];
            float[] out_position = new float[inp_marnum];

            for (int i = 0; i < chromosomes[num].MarkerId.Count; i++)
            {
                out_markerID[i] = chromosomes[num].MarkerId[i];

                if (chromosomes[num].Dis != null && chromosomes[num].Dis.Count == chromosomes[num].MarkerId.Count)
                {
                    out_position[i] = Convert.ToSingle(chromosomes[num].Dis[i]);
                }
            }

            mapFile.MAPGROUPREVERSE(inp_marnum, out_markerID, out_position);

            chromosomes[num].MarkerId.Clear();
            chromosomes[num].MarkerNames.Clear();
            chromosomes[num].Dis.Clear();

            for (int i = 0; i < inp_marnum; i++)
            {
                chromosomes[num].MarkerId.Add(out_markerID[i]);
                chromosomes[num].Dis.Add(out_position[i]);
            }
            chromosomes[num].MarkerNames = GetNames(chromosomes[num].MarkerId);
            // Appends the bare word "Reverse" with no leading slash, unlike the labels from
            // GetStepType.
            chromosomes[num].Attribute += "Reverse";
        }

        /// <summary>
        /// Builds the attribute label for a step from the current mapPar settings; e.g. step 1 with
        /// LOD threshold 3 gives "/Group:ByLOD-3", and step 3 with criterion 2 and window 5 gives
        /// "/Ripple:REC-5". Step numbers other than 1 to 3 give an empty string.
        /// </summary>
        public string GetStepType(int stepNum)
        {
            string stepType = string.Empty;
            if (stepNum == 1)
            {
                if (stepType.IndexOf("/Group:") >= 0)
                {
                    stepType.Remove(stepType.IndexOf("/Group:"));
                }
                stepType += "/Group:";
                if (mapPar.groupingMethod == 3)
                {
                    stepType += "ByAnchorOnly";
                }
                else if (mapPar.groupingMethod == 2)
                {
                    // Grouping by count gives text such as "/Group:ByGroupNumberByNumber-12" for a
                    // group number of 12.
                    stepType += "ByGroupNumber";
                    float groupNum = 0;

                    groupNum = Convert.ToSingle(mapPar.groupNumber);

                    stepType = stepType + "ByNumber-" + groupNum.ToString();
                }
                else if (mapPar.groupingMethod == 1)
                {
                    float thresholdValue = 0;
                    if (mapPar.byThresholdDataType == 1)
                    {
                        thresholdValue = Convert.ToSingle(mapPar.valueOfThresholdLOD);
                        stepType = stepType + "ByLOD-" + thresholdValue.ToString();
                    }
                    else if (mapPar.byThresholdDataType == 2)
                    {
                        thresholdValue = Convert.ToSingle(mapPar.valueOfThresholdREC);
                        stepType = stepType + "ByREC-" + thresholdValue.ToString();
                    }
                    else if (mapPar.byThresholdDataType == 3)
                    {
                        thresholdValue = Convert.ToSingle(mapPar.valueOfThresholdDIS);
                        stepType = stepType + "ByDistance-" + thresholdValue.ToString();
                    }
                }
            }
            else if (stepNum == 2)
            {
                if (stepType.IndexOf("/Order:") >= 0)
                {
                    stepType.Remove(stepType.IndexOf("/Order:"));
                }
                stepType += "/Order:";
                if (mapPar.orderingMethod == 1)
                {
                    stepType += "Seriation";
                }
                else if (mapPar.orderingMethod == 2)
                {
                    stepType += "kOptimality";
                }
                else if (mapPar.orderingMethod == 3)
                {
                    stepType += "By Anchor Order";
                }
                else if (mapPar.orderingMethod == 4)
                {
                    stepType += "By Input";
                }
            }
            else if (stepNum == 3)
            {
                if (stepType.IndexOf("/Ripple:") >= 0)
                {
                    stepType.Remove(stepType.IndexOf("/Ripple:"));
                }
                stepType += "/Ripple:";
                if (mapPar.rippleCriteria == 1)
                {
                    stepType += "LOD";
                }
                else if (mapPar.rippleCriteria == 2)
                {
                    stepType += "REC";
                }
                else if (mapPar.rippleCriteria == 3)
                {
                    stepType += "DIS";
                }
                else
                {
                    // For an unknown ripple criterion the prefix is dropped, so only "-" and the
                    // window size remain, e.g. "-5".
                    stepType = string.Empty;
                }

                stepType = stepType + "-" + mapPar.windowSize.ToString();
            }
            return stepType;
        }

        /// <summary>
        /// Rebuilds chromosomes from whole-map arrays: ids per group come from GetList, step
        /// numbers from groupStatus, and positions are consumed in consecutive runs of each group's
        /// size. It indexes chromosomes directly, so it must not get more groups than already
        /// exist.
        /// </summary>
        private void GetListData(int stepNum, int[] group, int[] order, float[] position, int[] groupStatus)
        {
            string stepType = GetStepType(stepNum);
            List<List<int>> output = GetList(group, order);
            int num = 0;
            for (int i = 0; i < output.Count; i++)
            {
                chromosomes[i].Stepnum = groupStatus[i];
                chromosomes[i].MarkerId = output[i];
                chromosomes[i].Attribute = chromosomes[i].Attribute + stepType;
                chromosomes[i].MarkerNames.Clear();
                for (int k = 0; k < chromosomes[i].MarkerId.Count; k++)
                {
                    int ultimarNum = chromosomes[i].MarkerId[k] - 1;
                    chromosomes[i].MarkerNames.Add(mapFile.markerNames[ultimarNum]);
                }

                chromosomes[i].Dis.Clear();
                for (int j = num; j < num + chromosomes[i].MarkerId.Count; j++)
                {
                    chromosomes[i].Dis.Add(position[j]);
                }
                num += output[i].Count;
            }
        }

        /// <summary>
        /// Turns a per-marker value array into lists of 1-based ids for groups 1 to the largest
        /// value, refilling unlinkedMarkers (value 0) and delMarkers (negative values) on the way.
        /// E.g. {2,1,0,1,-1} gives [[2,4],[1]], unlinked [3] and deleted [5]. A group number with
        /// no members still gets an empty list.
        /// </summary>
        private List<List<int>> GetList(int[] data, int[] order)
        {
            unlinkedMarkers.Clear();
            delMarkers.Clear();
            List<int> outLen = new List<int>();
            List<List<int>> outList = new List<List<int>>();
            int maxGroup = 0;

            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] > 0)
                {
                    if (data[i] > maxGroup)
                    {
                        maxGroup = data[i];
                    }
                }
                else if (data[i] == 0)
                {
                    unlinkedMarkers.Add(i + 1);
                }
                else if (data[i] < 0)
                {
                    delMarkers.Add(i + 1);
                }
            }

            for (int i = 1; i <= maxGroup; i++)
            {
                List<int> temList = new List<int>();
                for (int j = 0; j < data.Length; j++)
                {
                    if (data[j] == i)
                    {
                        temList.Add(j + 1);
                    }
                }
                outList.Add(temList);
                outLen.Add(temList.Count);
            }

            // When a packed order of the same length is given, each group's slots are overwritten
            // from it in sequence; with the example above and order {4,2,1,...}, group 1 becomes
            // [4,2] and group 2 becomes [1]. Group sizes still come from data.
            int num = 0;
            if (order != null && order.Length == data.Length)
            {
                for (int i = 0; i < outLen.Count; i++)
                {
                    for (int j = 0; j < outLen[i]; j++)
                    {
                        outList[i][j] = order[num];
                        num++;
                    }
                }
            }
            return outList;
        }

        /// <summary>
        /// Inverse of GetAnchorInt: collects the 1-based ids whose anchor value equals each group
        /// number from 1 to the maximum; values of 0 or below are ignored, and unused numbers below
        /// the maximum give empty lists.
        /// </summary>
        public List<List<int>> GetAnchorList(List<int> anch)
        {
            List<List<int>> outList = new List<List<int>>();
            int maxGroup = 0;

            for (int i = 0; i < anch.Count; i++)
            {
                if (anch[i] > maxGroup)
                {
                    maxGroup = anch[i];
                }
            }

            for (int i = 1; i <= maxGroup; i++)
            {
                List<int> temList = new List<int>();
                for (int j = 0; j < anch.Count; j++)
                {
                    if (anch[j] == i)
                    {
                        temList.Add(j + 1);
                    }
                }
                outList.Add(temList);
            }

            return outList;
        }

        /// <summary>
        /// Looks up a marker by name and returns its 1-based anchor group, or 0 if the name or its
        /// anchor is not found; with duplicate names the last match wins, and the id argument is
        /// not read.
        /// </summary>
        private int GetAnchorID(string name, int id)
        {
            int markerID = -1;
            for (int i = 0; i < mapFile.markerNames.Count; i++)
            {
                if (name == mapFile.markerNames[i])
                {
                    markerID = i + 1;
                }
            }
            int anchorGroup = 0;
            for (int i = 0; i < anchorID.Count; i++)
            {
                for (int j = 0; j < anchorID[i].Count; j++)
                {
                    if (markerID == anchorID[i][j])
                    {
                        anchorGroup = i + 1;
                    }
                }
            }
            return anchorGroup;
        }

        /// <summary>
        /// Flattens anchor lists into one group number per marker, 0 for none; maNum must exceed
        /// every id, and an id listed in two groups keeps the later group.
        /// </summary>
        public List<int> GetAnchorInt(List<List<int>> group, int maNum)
        {
            List<int> anchor = new List<int>();
            for (int i = 0; i < maNum; i++)
            {
                anchor.Add(0);
            }
            for (int i = 0; i < group.Count; i++)
            {
                for (int j = 0; j < group[i].Count; j++)
                {
                    anchor[group[i][j] - 1] = i + 1;
                }
            }
            return anchor;
        }

        /// <summary>
        /// Maps 1-based ids to names in the same order.
        /// </summary>
        private List<string> GetNames(List<int> marker)
        {
            List<string> output = new List<string>();
            for (int i = 0; i < marker.Count; i++)
            {
                output.Add(mapFile.markerNames[marker[i] - 1]);
            }
            return output;
        }

        /// <summary>
        /// When markerSpaceType is 1 the data is returned as given, as the same list instance;
        /// otherwise positions become gaps from the previous marker, e.g. [0,5,12] becomes [0,5,7],
        /// with the first entry always 0.
        /// </summary>
        public List<double> GetInterval(List<double> data)
        {
            List<double> outList = new List<double>();
            if (mapFile.markerSpaceType == 1)
            {
                return data;
            }
            outList.Add(0);
            for (int i = 1; i < data.Count; i++)
            {
                outList.Add(data[i] - data[i - 1]);
            }
            return outList;
        }

        /// <summary>
        /// Inverse of GetInterval: with markerSpaceType 1 the values are summed cumulatively, e.g.
        /// [0,5,7] becomes [0,5,12]; otherwise the same list is returned.
        /// </summary>
        public List<double> GetPosition(List<double> data)
        {
            List<double> outList = new List<double>();
            if (mapFile.markerSpaceType == 1)
            {
                double dou = 0;
                for (int i = 0; i < data.Count; i++)
                {
                    dou = dou + data[i];
                    outList.Add(dou);
                }
                return outList;
            }

            return data;
        }

        /// <summary>
        /// Returns, in ascending order, the ids from 1 to markernum that appear in no list; ids
        /// outside that range are ignored.
        /// </summary>
        public List<int> GetUntreatedMarker(int markernum, List<List<int>> groupAnchor)
        {
            List<int> output = new List<int>();
            List<int> merge = new List<int>();
            for (int i = 0; i < groupAnchor.Count; i++)
            {
                merge.AddRange(groupAnchor[i]);
            }

            for (int i = 1; i <= markernum; i++)
            {
                if (!merge.Contains(i))
                {
                    output.Add(i);
                }
            }

            return output;
        }

        /// <summary>
        /// Replaces the caller's list with one that skips empty groups, so later groups move up a
        /// number; the inner lists are the same objects, not copies.
        /// </summary>
        public void ChangeList(ref List<List<int>> anchor)
        {
            List<List<int>> dataInt = new List<List<int>>();
            foreach (List<int> item in anchor)
            {
                if (item.Count > 0)
                {
                    dataInt.Add(item);
                }
            }
            anchor = dataInt;
        }

        /// <summary>
        /// Negates each value into a new array of the same length; the input array is unchanged.
        /// </summary>
        public float[] ChangeArrayNegative(float[] data)
        {
            int len = data.GetLength(0);
            float[] output = new float[len];
            for (int i = 0; i < len; i++)
            {
                output[i] = -data[i];
            }
            return output;
        }

        /// <summary>
        /// Folds values above 0.5 back below it, e.g. 0.7 becomes about 0.3; 0.5 and lower pass
        /// through unchanged.
        /// </summary>
        public float[] ChangeArrayRec(float[] data)
        {
            float[] output = new float[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                float value = data[i];
                if (value > 0.5)
                {
                    output[i] = 1.0f - value;
                }
                else
                {
                    output[i] = value;
                }
            }
            return output;
        }

        /// <summary>
        /// Array form of GetAnchorList with the same rules; AnchorMarkerMove uses it to rebuild
        /// anchorID from the rewritten array.
        /// </summary>
        public List<List<int>> GetAnchorList(int[] anchor)
        {
            List<List<int>> outList = new List<List<int>>();
            int maxGroup = 0;

            for (int i = 0; i < anchor.Length; i++)
            {
                if (anchor[i] > maxGroup)
                {
                    maxGroup = anchor[i];
                }
            }

            for (int i = 1; i <= maxGroup; i++)
            {
                List<int> temList = new List<int>();
                for (int j = 0; j < anchor.Length; j++)
                {
                    if (anchor[j] == i)
                    {
                        temList.Add(j + 1);
                    }
                }
                outList.Add(temList);
            }

            return outList;
        }

        /// <summary>
        /// The parameter shadows the field, and ChangeList only replaces this local reference, so
        /// the caller's lists keep their empty groups. Numbering is taken after empty groups are
        /// dropped: [[3],[],[5]] gives marker 3 group 1 and marker 5 group 2.
        /// </summary>
        public int[] GetAnchor(List<List<int>> anchorID)
        {
            ChangeList(ref anchorID);

            int[] anchor = new int[mapFile.numberOfMarkers];
            for (int i = 0; i < anchorID.Count; i++)
            {
                for (int j = 0; j < anchorID[i].Count; j++)
                {
                    // Ids are 1-based, and each must not exceed numberOfMarkers to fit the array.
                    int ultimarNum = anchorID[i][j] - 1;
                    anchor[ultimarNum] = i + 1;
                }
            }
            return anchor;
        }

    }
}
