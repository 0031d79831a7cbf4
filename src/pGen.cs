/*
 * Spawns the sequence of obstacle groups during a run. initFirst must run before any random pick.
 * It scans Resources for group prefabs per type until a number is missing, and files each path by
 * type and by its pGroup difficulty. Each group is chosen one step before it is spawned:
 * getNextGroup picks a continue, tutorial, debug or random-by-difficulty group, and gen
 * instantiates it through genGroup, picks the following one and reschedules itself. runNumTotal is
 * saved, so tutorial groups appear only while it is at most 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class pGen : MonoBehaviour
{
		public static pGen GEN;

		public GameObject itemsParent;

		public Text tInfoDebug;


		/// <summary>
		/// Paths picked within the last 15 random picks are excluded from the next pick.
		/// </summary>
		private const int lastGroupsMax = 15;
		
		/// <summary>
		/// Holds typesCount + 1 lists. Folder NN's paths go in list NN-1, so the last list stays
		/// empty and the debug walk wraps before reaching it.
		/// </summary>
		public List<List<string>> llGroups = new List<List<string>>();
		/// <summary>
		/// Indexed directly by pGroup.difficulty, hence one more list than difficultiesCount.
		/// </summary>
		private List<List<string>> llGroupsDifficulty = new List<List<string>>();

		private Hashtable hGroupTypes = new Hashtable();

		private List<string> lLastGroups = new List<string>();

		private int typesCount = 5;
		private int difficultiesCount = 3;
		/// <summary>
		/// The order is walked once in full. After the end, it restarts at index iDiffCycle, so
		/// 1,2,1,3 is played once and then 1,2,3,2,3 repeats.
		/// </summary>
		private int[] lDifficulties = new int[] {1, 2, 1, 3, 1, 2, 3, 2, 3};

		private int iDiffCurrent = 0;
		private int iDiffCycle = 4;

		/// <summary>
		/// -1 means no type is excluded.
		/// </summary>
		private int typeLast = -1;

		public pGroup currentGroup;

		public pGroup nextGroup;
		public pGroup continueGroup;
		private pGroup debugGroup;

		public int groupNum = 0;
		public int groupNumCont = 0;
		/// <summary>
		/// While rDebug is 0 or more, groups are taken in order: list rDebug, position rrDebug.
		/// </summary>
		public int rDebug = -1;
		public int rrDebug = -1;

		private int runNumTotal = 0;

		public int levelNum = 1;
		private int tutorialRunCount = 3;

		// start
		void Start ()
		{
				GEN = this;

				load();
		}

		// load
		void load ()
		{
				runNumTotal = pSaver.saver().loadInt("runNumTotal");
		}

		// save
		void save ()
		{
				pSaver.saver().saveInt("runNumTotal", runNumTotal);
		}

		public void initFirst ()
		{
				initGroups();
		}

		// init groups
		void initGroups ()
		{
				// main groups
				llGroups.Add(new List<string>());
				for (int i = 0; i < typesCount; i++) 
				{
						llGroups.Add(new List<string>());
				}

				// diff groups
				llGroupsDifficulty.Add(new List<string>());
				for (int i = 0; i < difficultiesCount; i++) 
				{
						llGroupsDifficulty.Add(new List<string>());
				}

				// fill groups
				for (int i = 0; i < typesCount; i++) 
				{
						int j = 0;

						for (;;) 
						{
								// Example: i 0, j 0 gives "g01/g01_01". The first missing number
								// ends the scan for that type.
								string sGN = "g" + (i+1).ToString("D2") + "/" + "g" + (i+1).ToString("D2") + "_" + (j+1).ToString("D2");

								GameObject oG = Resources.Load(sGN) as GameObject;

								if (!oG) 
								{
										break;
								}

								pGroup cG = oG.GetComponent<pGroup>();

								llGroups[i].Add(sGN);
								// A difficulty outside 0–3 makes this index throw.
								llGroupsDifficulty[cG.difficulty].Add(sGN);

								hGroupTypes[sGN] = (i+1);

								j++;
						}
				}

				// Releases the prefabs that were loaded only to read their difficulty.
				Resources.UnloadUnusedAssets();
		}

		public void setDebugGroup (pGroup group)
		{
				debugGroup = group;
		}

		public void startGame (bool isContinue = false)
		{
				clearItems();

				// Cancels gen calls still pending from a previous run.
				CancelInvoke();

				groupNum = 0;
				groupNumCont = 0;

				levelNum = 1;

				// A continued run keeps its place in the difficulty order and is not counted as a
				// new run.
				if (!isContinue) 
				{
						iDiffCurrent = 0;

						runNumTotal++;
						save();
				}

				currentGroup = null;
				nextGroup = null;

				updateInfo();

				if (!isContinue) 
				{
						createInitRocks();

						// getNextGroup returns g00_02 here, because groupNum becomes 1 and
						// currentGroup was just cleared. groupNum is then reset so that later
						// picks start again at 1.
						if (pGame.GAME.mode == 1 && runNumTotal <= tutorialRunCount) 
						{
								nextGroup = getNextGroup();
								groupNum = 0;
	
								gen();
						}
				}
		}

		void createInitRocks ()
		{
				if (pGame.GAME.isContinue) 
				{
						return ;
				}

				// Example: mode 1 loads "g00/g00_11".
				nextGroup = (Resources.Load("g00/g00_1" + pGame.GAME.mode) as GameObject).GetComponent<pGroup>();
				
				genGroup();
		}

		public void startGen ()
		{
				if (currentGroup && currentGroup.isTutorial) 
				{
						return ;
				}

				if (pGame.GAME.mode != 2) 
				{
						nextGroup = getNextGroup();					
				}
				else 
				{
						// Mode 2 always uses this one group, and gen does not reschedule itself in
						// that mode.
						nextGroup = (Resources.Load("g11/g11_01") as GameObject).GetComponent<pGroup>();
				}
				
				Invoke("gen", (nextGroup.prePeriod + 1f));
		}

		public void continueGen ()
		{
				// Requires both nextGroup and currentGroup to be set.
				Invoke("gen", (nextGroup.prePeriod + currentGroup.period + 1f));
		}

		void clearItems ()
		{
				// Destroy is deferred to the end of the frame, so the child count does not shrink
				// while the loop walks the indices.
				for (int i = 0; i < itemsParent.transform.childCount; i++) 
				{
						GameObject oCh = itemsParent.transform.GetChild(i).gameObject;

						if (oCh.GetComponent<pGroup>()) 
						{
								oCh.GetComponent<pGroup>().destroy();
						}
						else
						{
								Destroy(oCh);								
						}
				}
		}

		void gen ()
		{
				if (pHead.HEAD && pHead.HEAD.balloonsCount == 0) 
				{
						return ;
				}

				currentGroup = genGroup();
				updateInfo(currentGroup);

				if (pGame.GAME.mode != 2) 
				{
					nextGroup = getNextGroup();

					if (currentGroup && currentGroup.isTutorial) 
					{
						return ;
					}
					
					// Example: prePeriod 0 and period 8.5 schedule the next spawn in 9.5 s.
					Invoke("gen", nextGroup.prePeriod + currentGroup.period + 1f);
				}

				Resources.UnloadUnusedAssets();
		}

		pGroup getNextGroup ()
		{
				groupNum++;

				// The remembered group is inserted once, at the next even number, because
				// isContinue is cleared here.
				if (continueGroup && pGame.GAME.isContinue && groupNum % 2 == 0) 
				{
						groupNumCont = groupNum;

						pGame.GAME.isContinue = false;

						return continueGroup;
				}

				if (pGame.GAME.mode == 1) 
				{
					if (!pGame.GAME.isContinue && groupNum == 1 && runNumTotal <= tutorialRunCount && !currentGroup) 
					{
							GameObject oGroup = Resources.Load("g00/g00_02") as GameObject;
							return oGroup.GetComponent<pGroup>();
					}

					// In mode 1, odd numbers are filled by g00_01, whose number label updateInfo
					// sets.
					if (groupNum % 2 == 1) 
					{
							GameObject oGroup = Resources.Load("g00/g00_01") as GameObject;
							return oGroup.GetComponent<pGroup>();
					}
				}

				pGroup gr = null;

				if (debugGroup)
				{
						gr = debugGroup;
				}
				else if (rDebug >= 0) 
				{							
						int r = rDebug;
						int rr = rrDebug;

						// After the last group of list r, the walk moves to the next list.
						rrDebug++;

						if (rrDebug == llGroups[r].Count) 
						{
								rrDebug = 0;
								rDebug++;

								if (rDebug == llGroups.Count - 1) 
								{
									rDebug = 0;
								}
						}

						GameObject oGroup = Resources.Load(llGroups[r][rr]) as GameObject;

						gr = oGroup.GetComponent<pGroup>();
				}
				else 
				{
						// This early return skips both the continueGroup record and the difficulty
						// step.
						if (runNumTotal <= tutorialRunCount && groupNum == 2) 
						{
							GameObject oGroup = Resources.Load("g00/g00_03") as GameObject;
							return oGroup.GetComponent<pGroup>();
						}

						gr = getGroupByType();

						iDiffCurrent++;

						if (iDiffCurrent >= lDifficulties.Length) 
						{
								iDiffCurrent = iDiffCycle;
						}
				}

				// Even-numbered picks are remembered so that a continued run can replay them.
				if (groupNum % 2 == 0) 
				{
						continueGroup = gr;
				}
				
				return gr;
		}

		pGroup getGroupByType ()
		{
				int difficulty = lDifficulties[iDiffCurrent];

				List<string> lOKGroups = new List<string>();
				
				foreach (string sGroup in llGroupsDifficulty[difficulty]) 
				{
						if (lLastGroups.Contains(sGroup)) 
						{
								continue;
						}

						int type = (int) hGroupTypes[sGroup];

						if (type != typeLast) 
						{
								lOKGroups.Add(sGroup);								
						}
				}

				// When every candidate is filtered out the history is cleared and the pick
				// retried; if only the last type has this difficulty the type filter alone still
				// rejects all, so with the history already empty it is dropped.
				if (lOKGroups.Count == 0) 
				{						
						if (lLastGroups.Count == 0) typeLast = -1;
						lLastGroups.Clear();

						return getGroupByType();
				}

				int r = Random.Range(0, lOKGroups.Count);
				string s = lOKGroups[r];

				typeLast = (int) hGroupTypes[s];

				GameObject oGroup = Resources.Load(s) as GameObject;
				 
				lLastGroups.Add(s);
				// The oldest entry is dropped once the history passes 15.
				if (lLastGroups.Count > lastGroupsMax) 
				{
						lLastGroups.RemoveAt(0);
				}

				return oGroup.GetComponent<pGroup>();
		}

		pGroup genGroup ()
		{
				// nextGroup may be a Resources prefab or the inactive debug group in the scene,
				// which is why the copy is activated in the debug case.
				pGroup groupNew = Instantiate(nextGroup);  

				if (debugGroup)
				{
						groupNew.gameObject.SetActive(true);
				}

				groupNew.transform.SetParent(itemsParent.transform); 

				Vector3 pt;

				// Place 4 spawns 7.25 units above the bottom edge; any other value spawns 7.25
				// units below the top edge.
				if (groupNew.place == 4) 
				{
						// down
						pt = new Vector3(0.5f, 0f, 0);
						pt = Camera.main.ViewportToWorldPoint(pt);
						pt.y += 7.25f;
				}
				else 
				{
						// up
						pt = new Vector3(0.5f, 1f, 0);
						pt = Camera.main.ViewportToWorldPoint(pt);
						pt.y -= 7.25f;
				}

				// The conversion carries the camera's depth, so z is forced back to the 2D plane.
				pt.z = 0;

				groupNew.transform.position = pt;

				return groupNew;
		}

		void updateInfo (pGroup groupNew = null)
		{
				if (!groupNew) 
				{
						tInfoDebug.text = "...";

						return ;	
				}

				string sName = groupNew.name;
				// Instantiate appends "(Clone)" to copy names, so it is stripped before the name
				// is compared.
				sName = sName.Replace("(Clone)", string.Empty);

				tInfoDebug.text = sName + " (" + groupNew.difficulty + ")";
				
				if (sName == "g00_01") 
				{
						Text tNum = groupNew.GetComponentInChildren<Text>();
						// Example: groupNum 1 gives level 1, and groupNum 3 gives level 2.
						levelNum = 1 + groupNum / 2;
						
						tNum.text = levelNum.ToString();
				}
		}

		public void changeMode ()
		{
				debugGroup = null;
				rDebug = -1;
				rrDebug = -1;
		}
}
