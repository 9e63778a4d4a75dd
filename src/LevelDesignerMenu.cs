/*
 * Lists the numbered level files in the local SVN working copy and drives adding, deleting,
 * reordering, testing and opening them from an immediate-mode GUI. Start syncs the working copy
 * (checkout if the SVN folder is absent, update otherwise) unless the network is off, then builds
 * the list and reads the version text. UpdateLevelsList rebuilds the shared state: the sorted
 * mLevelList, mLevelCount, and the parallel mLockedFiles/mOwners lists that mark locked levels.
 * Each edit moves, adds or deletes the .txt level and its .png road through SVNUtils, commits
 * both, and either reloads the list or patches it in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using System.Diagnostics;
using System.IO;
using Debug = UnityEngine.Debug;

public class LevelDesignerMenu : MonoBehaviour
{
    /// <summary>
    /// One row of the list: a level number, plus a lock flag and owner text filled in from the SVN
    /// lock listing.
    /// </summary>
    private class LevelObject
    {
        public int mLevel;
        public bool mIsLocked = false;
        public String mOwners = String.Empty;

        public LevelObject(int level)
        {
            mLevel = level;
        }

        /// <summary>
        /// Gives "Level 7" or, when locked, "Level 7 (owner)".
        /// </summary>
        public override string ToString()
        {
            return "Level " + mLevel + (mIsLocked ? " (" + mOwners + ")" : String.Empty);
        }
    }

    // Level object comparer
    private class LevelObjectComparer : IComparer
    {
        public LevelObjectComparer()
        {
        }
        #region IComparer Members

        /// <summary>
        /// Orders rows by level number, lowest first; both arguments must be LevelObject or the
        /// cast throws.
        /// </summary>
        public Int32 Compare(object x, object y)
        {
            if (((LevelObject)x).mLevel > ((LevelObject)y).mLevel)
            {
                return 1;
            }
            else if (((LevelObject)x).mLevel < ((LevelObject)y).mLevel)
            {
                return -1;
            }

            return 0;
        }

        #endregion
    }

    /// <summary>
    /// Base name typed in the "Load From File" box; ".txt" is appended when loading.
    /// </summary>
    String mFilePath = String.Empty;

    private Vector2 mScrollbarPos = new Vector2(0, 0);
    /// <summary>
    /// Kept equal to the number of rows in mLevelList; AddLevel uses it to find the last row.
    /// </summary>
    private int mLevelCount = 0;

    /// <summary>
    /// The selected LevelObject, or null when the list is empty or the last row was deleted.
    /// </summary>
    private object mLevelSelection;
    /// <summary>
    /// LevelObject rows sorted by level number after each rebuild.
    /// </summary>
    private ArrayList mLevelList = new ArrayList();
    /// <summary>
    /// File names locked in SVN; the entry at index i is described by mOwners[i].
    /// </summary>
    private List<String> mLockedFiles = new List<String>();
    private List<String> mOwners = new List<String>();
    private String mVersion = String.Empty;
        
    /// <summary>
    /// Sync failures are only logged, so the menu still opens on whatever local files exist.
    /// </summary>
    public void Start()
    {
        SelectList.SetStyles();

        String message = String.Empty;
        if (!CommandLineArguments.isNoNetwork())
        {
            // An absent SVN folder means no working copy yet, so it is checked out rather than
            // updated.
            if (!Directory.Exists(Environment.CurrentDirectory + "/SVN"))
            {
                message = String.Empty;
                if (!SVNUtils.CheckoutSvnDatas(out message))
                {
                    LogSvnError(message, "Levels were not updated");
                }
            }
            else
            {
                message = String.Empty;
                if (!SVNUtils.UpdateSvnDatas(out message))
                {
                    LogSvnError(message, "Levels were not updated");
                }
            }
        }

        UpdateLevelsList();

        // Preselects the lowest-numbered level once the sorted list is built.
        if (mLevelCount >= 1)
        {
            mLevelSelection = mLevelList[0];
        }

        LoadVersion();
    }

    /// <summary>
    /// Builds "Version: " followed by MAJOR, MINOR and SVN_REVISION each with a trailing dot, then
    /// ASSET_SERVER_REVISION, in the order the config lists them; with no config the text stays
    /// "Version: ".
    /// </summary>
    private void LoadVersion()
    {
        mVersion = "Version: ";
        TextAsset versionConfig = AssetLoader.Load<TextAsset>("Configs/Version");
        List<Node> nodes = new List<Node>();
        if (versionConfig != null)
        {
            nodes = ConfigManager.getConfig(versionConfig);
        }

        foreach (var node in nodes)
        {
            switch (node.name)
            {
                case "MAJOR":
                    mVersion += (node as ValueNode).value;
                    mVersion += ".";
                    break;
                case "MINOR":
                    mVersion += (node as ValueNode).value;
                    mVersion += ".";
                    break;
                case "SVN_REVISION":
                    mVersion += (node as ValueNode).value;
                    mVersion += ".";
                    break;
                case "ASSET_SERVER_REVISION":
                    mVersion += (node as ValueNode).value;
                    break;
            }
        }
    }

    /// <summary>
    /// Rebuilds all list state from disk; callers reselect a row afterwards because the old
    /// LevelObject instances are discarded.
    /// </summary>
    private void UpdateLevelsList()
    {
        mLockedFiles.Clear();
        mLevelList.Clear();
        // mOwners must be cleared before GetLockedFiles, which appends to it while filling the
        // parallel locked-file list.
        mOwners.Clear();
        mLevelCount = 0;
        if (!CommandLineArguments.isNoNetwork())
        {
            String message = String.Empty;
            mLockedFiles = GetLockedFiles(ref message);
        }

        DirectoryInfo d = new DirectoryInfo(Environment.CurrentDirectory + ConfigSwitcher.LevelsLocalSvnDirectory);

        // Without the levels folder nothing can be listed, so the application quits.
        if (!d.Exists)
        {
            Debug.LogError("Cannot find level directory...  Exiting");
            Application.Quit();
            return;
        }

        FileInfo[] Files = d.GetFiles("*.txt");
        foreach (FileInfo file in Files)
        {
            try
            {
                // Only names whose part before the first dot parses as an integer become rows,
                // e.g. "12.txt" gives level 12; "12_tmp.txt" throws here and the empty catch skips
                // it without counting it.
                LevelObject newLevel = new LevelObject(Int32.Parse(file.Name.Split('.')[0]));

                // A locked file takes its owner text from the same index in mOwners.
                if (mLockedFiles.Contains(file.Name))
                {
                    newLevel.mOwners = mOwners[mLockedFiles.IndexOf(file.Name)];
                    newLevel.mIsLocked = true;
                }

                mLevelList.Add(newLevel);

                mLevelCount++;
            }
            catch (Exception)
            {
            }
        }

        mLevelList.Sort(new LevelObjectComparer());
    }

    /// <summary>
    /// Parses lines of the form "name:owner" from the SVN lock output; the name part goes into the
    /// returned list and the owner part into mOwners at the same index. On failure the error is
    /// logged and an empty list is returned.
    /// </summary>
    private List<String> GetLockedFiles(ref String message)
    {
        List<String> ownerList = new List<String>();
        message = String.Empty;

        if (!SVNUtils.GetLockedFiles(out message))
        {
            LogSvnError(message, "Levels were not updated");
        }
        else
        {
            String[] lockedFiles = message.Split('\n');
            for (int i = 0; i < lockedFiles.Length; i++)
            {
                if (lockedFiles[i].Trim() != String.Empty)
                {
                    // Blank lines are skipped so indexes in both lists stay aligned.
                    ownerList.Add(lockedFiles[i].Trim().Split(':')[0]);
                    mOwners.Add(lockedFiles[i].Trim().Split(':')[1]);
                }
            }
        }

        return ownerList;
    }

    /// <summary>
    /// Redrawn every GUI event; buttons act on the frame they are clicked.
    /// </summary>
    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(1050, 80, 125, 550));
            mScrollbarPos = GUILayout.BeginScrollView(mScrollbarPos, false, true, GUILayout.Width(120), GUILayout.Height(470));
                mLevelSelection = SelectList.CreateSelectList(mLevelList, mLevelSelection, SelectList.RegStyle, SelectList.SelectedStyle);
            GUILayout.EndScrollView();
        GUILayout.EndArea();

        // Hands the chosen level number to ParamsObject, attaches LevelDesigner, then switches to
        // the LevelLoader scene.
        if (GUI.Button(new Rect(1200, 80, 100, 20), new GUIContent("Load")))
        {
            var po = GameObject.Find("ParamObject");
            po.GetComponent<ParamsObject>().mLevelToLoad = ((LevelObject)mLevelSelection).mLevel;
            po.GetComponent<ParamsObject>().mLoadedFromBuiltInLevel = true;
            var ld = GameObject.Find("LevelDesigner");
            ld.AddComponent<LevelDesigner>();
            Application.LoadLevel("LevelLoader");
        }

        if (GUI.Button(new Rect(1200, 110, 100, 20), new GUIContent("Test")))
        {
            if (mLevelSelection != null)
            {
                // Launches a separate game process with an argument such as "Level-7" for level 7.
                String exePath = Environment.CurrentDirectory + "/" + ConfigSwitcher.PROJECT_NAME + ".exe";

                Process process = new Process();
                process.StartInfo.Arguments = "Level-" + ((LevelObject)mLevelSelection).mLevel;
                process.StartInfo.FileName = exePath;

                process.Start();
            }
        }

        if (GUI.Button(new Rect(1200, 500, 100, 20), new GUIContent("Add Level")))
        {
            AddLevel();
        }

        // Delete, reorder and the version label appear only when the network is enabled; Add Level
        // is always shown.
        if (!CommandLineArguments.isNoNetwork())
        {
            if (GUI.Button(new Rect(1200, 530, 100, 20), new GUIContent("Delete Level")))
            {
                if (mLevelSelection != null)
                {
                    RemoveLevel();
                }
            }

            if (GUI.Button(new Rect(1200, 270, 100, 20), new GUIContent("Move Up")))
            {
                if (mLevelSelection != null)
                {
                    MoveLevel(-1);
                }
            }

            if (GUI.Button(new Rect(1200, 300, 100, 20), new GUIContent("Move Down")))
            {
                if (mLevelSelection != null)
                {
                    MoveLevel(1);
                }
            }

            GUI.Label(new Rect(1060, 700, 200, 20), mVersion);
        }



        // Both "Load From File" controls sit on one row at y 590 (550 + 40): the button at x 1000,
        // 160 wide, and the text box at x 1170, 80 wide.
        int loadFromlocalFileOffset = 40;
        int loadFromlocalFileButtonHeight = 20;
        int loadFromlocalFileButtonWidth = 80;
        int loadFromlocalFileButtonX = 550;
        

        mFilePath = GUI.TextField(new Rect(1170, loadFromlocalFileButtonX + loadFromlocalFileOffset, loadFromlocalFileButtonWidth, loadFromlocalFileButtonHeight), mFilePath);

        if (GUI.Button(new Rect(1000, loadFromlocalFileButtonX + loadFromlocalFileOffset, loadFromlocalFileButtonWidth * 2, loadFromlocalFileButtonHeight), "Load From File : "))
        {
            var po = GameObject.Find("ParamObject");
            po.GetComponent<ParamsObject>().mLoadLevelFromLocalFile = true;
            // Typing "5" loads "5.txt".
            po.GetComponent<ParamsObject>().mFilePath = mFilePath + ".txt";
            var ld = GameObject.Find("LevelDesigner");
            ld.AddComponent<LevelDesigner>();
            Application.LoadLevel("LevelLoader");
         }
    }

    /// <summary>
    /// Moves the selected row one step up (-1) or down (+1), either by renumbering it into a gap or
    /// by swapping files with its neighbour, then reloads the list and reselects the row at the
    /// resulting index.
    /// </summary>
    private void MoveLevel(Int32 direction)
    {
        Int32 selectedIndex = mLevelList.IndexOf(mLevelSelection);

        // The first row cannot move up and the last cannot move down.
        if ((direction == 1 && selectedIndex == mLevelList.Count - 1) || (direction == -1 && selectedIndex == 0))
        {
            return;
        }

        Int32 destinationIndex = selectedIndex + direction;

        // If the neighbour's number skips past the next value, the level is renamed into the gap
        // and keeps its index, e.g. moving 5 down next to 8 renames 5 to 6; moving 5 up next to 3
        // renames it to 4.
        if ((direction == 1 && ((LevelObject)mLevelList[destinationIndex]).mLevel > ((LevelObject)mLevelSelection).mLevel + direction) ||
            (direction == -1 && ((LevelObject)mLevelList[destinationIndex]).mLevel < ((LevelObject)mLevelSelection).mLevel + direction))
        {
            destinationIndex = selectedIndex;
            RenameLevel(selectedIndex, ((LevelObject)mLevelSelection).mLevel + direction);
        }
        else
        {
            // Otherwise the neighbour holds the adjacent number, e.g. 5 and 6, and their files are
            // swapped unless the neighbour is locked.
            if (((LevelObject)mLevelList[destinationIndex]).mIsLocked)
            {
                Debug.LogError("Cannot move a level with a lock on it.  PLease, remove the and try again");
                return;
            }

            SwapLevels(selectedIndex, destinationIndex);
        }

        // Reloading replaces every LevelObject, so the selection is taken again from the new list.
        UpdateLevelsList();
        mLevelSelection = mLevelList[destinationIndex];
    }

    /// <summary>
    /// Moves the level's .txt and road .png to the new number, stopping at the first failed move,
    /// then commits both numbers for levels and roads.
    /// </summary>
    private void RenameLevel(Int32 selectedIndex, Int32 newLevelID)
    {
        String message = String.Empty;

        Int32 levelID = ((LevelObject)mLevelList[selectedIndex]).mLevel;
        String filename = Environment.CurrentDirectory + ConfigSwitcher.LevelsLocalSvnDirectory + levelID + ".txt";
        String renameTo = Environment.CurrentDirectory + ConfigSwitcher.LevelsLocalSvnDirectory + newLevelID + ".txt";

        if (!SVNUtils.MoveFile(filename, renameTo, out message))
        {
            LogSvnError(message, "Level was not moved");
            return;
        }

        filename = Environment.CurrentDirectory + ConfigSwitcher.RoadsLocalSvnDirectory + levelID + ".png";
        renameTo = Environment.CurrentDirectory + ConfigSwitcher.RoadsLocalSvnDirectory + newLevelID + ".png";

        if (!SVNUtils.MoveFile(filename, renameTo, out message))
        {
            LogSvnError(message, "Road was not moved");
            return;
        }

        // Commit failures are logged and the remaining commits still run.
        if (!SVNUtils.CommitLevel(newLevelID, out message, "Level Moved"))
        {
            LogSvnError(message, "Level were not commited");
        }

        if (!SVNUtils.CommitLevel(levelID, out message, "Level Moved"))
        {
            LogSvnError(message, "Level were not commited");
        }

        if (!SVNUtils.CommitRoad(newLevelID, out message, "Level Moved"))
        {
            LogSvnError(message, "Road were not commited");
        }

        if (!SVNUtils.CommitRoad(levelID, out message, "Level Moved"))
        {
            LogSvnError(message, "Road were not commited");
        }
    }

    /// <summary>
    /// The SVN output is logged first when present, followed by the short summary.
    /// </summary>
    private void LogSvnError(String message, String error)
    {
        if (message != null)
        {
            Debug.LogError(message);
        }
        Debug.LogError(error);
    }

    /// <summary>
    /// Exchanges the files of two levels through a temporary name, because the destination name
    /// must be free: for 5 and 6, 5 goes to 5_tmp, 6 goes to 5, then 5_tmp goes to 6, for both .txt
    /// and .png.
    /// </summary>
    private void SwapLevels(Int32 indexA, Int32 indexB)
    {
        String message = String.Empty;

        Int32 firstIndexLevel = ((LevelObject)mLevelList[indexA]).mLevel;
        Int32 secondIndexLevel = ((LevelObject)mLevelList[indexB]).mLevel;

        String filename = Environment.CurrentDirectory + ConfigSwitcher.LevelsLocalSvnDirectory + firstIndexLevel + ".txt";
        String tmpfilename = Environment.CurrentDirectory + ConfigSwitcher.LevelsLocalSvnDirectory + firstIndexLevel + "_tmp.txt";

        // Each failed move logs and returns before any later move or commit runs.
        if (!SVNUtils.MoveFile(filename, tmpfilename, out message))
        {
            LogSvnError(message, "Level was not moved");
            return;
        }

        filename = Environment.CurrentDirectory + ConfigSwitcher.RoadsLocalSvnDirectory + firstIndexLevel + ".png";
        tmpfilename = Environment.CurrentDirectory + ConfigSwitcher.RoadsLocalSvnDirectory + firstIndexLevel + "_tmp.png";

        if (!SVNUtils.MoveFile(filename, tmpfilename, out message))
        {
            LogSvnError(message, "Road was not moved");
            return;
        }

        filename = Environment.CurrentDirectory + ConfigSwitcher.LevelsLocalSvnDirectory + secondIndexLevel + ".txt";
        // The first level's number is free now that its file has moved to the _tmp name.
        tmpfilename = Environment.CurrentDirectory + ConfigSwitcher.LevelsLocalSvnDirectory + firstIndexLevel + ".txt";

        if (!SVNUtils.MoveFile(filename, tmpfilename, out message))
        {
            LogSvnError(message, "Level was not moved");
            return;
        }

        filename = Environment.CurrentDirectory + ConfigSwitcher.RoadsLocalSvnDirectory + secondIndexLevel + ".png";
        tmpfilename = Environment.CurrentDirectory + ConfigSwitcher.RoadsLocalSvnDirectory + firstIndexLevel + ".png";

        if (!SVNUtils.MoveFile(filename, tmpfilename, out message))
        {
            LogSvnError(message, "Road was not moved");
            return;
        }

        // The temporary copy of the first level takes the second level's number.
        filename = Environment.CurrentDirectory + ConfigSwitcher.LevelsLocalSvnDirectory + firstIndexLevel + "_tmp.txt";
        tmpfilename = Environment.CurrentDirectory + ConfigSwitcher.LevelsLocalSvnDirectory + secondIndexLevel + ".txt";

        if (!SVNUtils.MoveFile(filename, tmpfilename, out message))
        {
            LogSvnError(message, "Level was not moved");
            return;
        }

        filename = Environment.CurrentDirectory + ConfigSwitcher.RoadsLocalSvnDirectory + firstIndexLevel + "_tmp.png";
        tmpfilename = Environment.CurrentDirectory + ConfigSwitcher.RoadsLocalSvnDirectory + secondIndexLevel + ".png";

        if (!SVNUtils.MoveFile(filename, tmpfilename, out message))
        {
            LogSvnError(message, "Road was not moved");
            return;
        }

        // Both numbers are committed for levels and roads after all six moves succeed.
        if (!SVNUtils.CommitLevel(firstIndexLevel, out message, "Level Moved"))
        {
            LogSvnError(message, "Level were not commited");
        }

        if (!SVNUtils.CommitLevel(secondIndexLevel, out message, "Level Moved"))
        {
            LogSvnError(message, "Level were not commited");
        }

        if (!SVNUtils.CommitRoad(firstIndexLevel, out message, "Level Moved"))
        {
            LogSvnError(message, "Road were not commited");
        }

        if (!SVNUtils.CommitRoad(secondIndexLevel, out message, "Level Moved"))
        {
            LogSvnError(message, "Road were not commited");
        }
    }

    /// <summary>
    /// The row is dropped from the list before the SVN delete, and mLevelSelection still refers to
    /// it so its number can be used below.
    /// </summary>
    private void RemoveLevel()
    {
        mLevelList.Remove(mLevelSelection);
        mLevelCount--;

        //remove Level file
        String message = String.Empty;

        // The local delete runs even without network; only the commits are gated.
        if (!SVNUtils.DeleteLevel(((LevelObject)mLevelSelection).mLevel, out message))
        {
            LogSvnError(message, "Level were not deleted");
        }

        if (!CommandLineArguments.isNoNetwork())
        {
            if (!SVNUtils.CommitLevel(((LevelObject)mLevelSelection).mLevel, out message, "Level Removed"))
            {
                LogSvnError(message, "Level were not commited");
            }
        }

        if (!SVNUtils.DeleteRoad(((LevelObject)mLevelSelection).mLevel, out message))
        {
            LogSvnError(message, "Road were not deleted");
        }

        if (!CommandLineArguments.isNoNetwork())
        {
            if (!SVNUtils.CommitRoad(((LevelObject)mLevelSelection).mLevel, out message, "Road Removed"))
            {
                LogSvnError(message, "Road were not commited");
            }
        }
        // Selection falls back to the first remaining row, or null when none remain.
        mLevelSelection = mLevelCount >= 1 ? mLevelList[0] : null;
    }

    /// <summary>
    /// Creates the next level from the LevelTemplate asset and a copy of no-road.png, registers
    /// both with SVN, and commits them when the network is on.
    /// </summary>
    private void AddLevel()
    {
        TextAsset levelTemplate = AssetLoader.Load<TextAsset>("Levels/LevelTemplate");
        // The new number is one past the last row of the sorted list, e.g. rows 1..7 give 8; an
        // empty list gives 1.
        int levelNumber = mLevelCount >= 1 ? ((LevelObject)mLevelList[mLevelCount - 1]).mLevel + 1 : 1;
        mLevelCount++;

        // The level file path is relative to the current directory and is written before SVN
        // registration.
        String filename = "SVN/Levels/" + levelNumber + ".txt";
        TextWriter tw = new StreamWriter(filename);

        tw.NewLine = "\r\n";
        tw.Write(levelTemplate.text);

        tw.Close();

        // Appending keeps the list sorted because the new number is the largest; the selection is
        // not changed.
        mLevelList.Add(new LevelObject(levelNumber));

        // File.Copy throws if the road image for this number already exists.
        File.Copy(Environment.CurrentDirectory + ConfigSwitcher.RoadsLocalSvnDirectory + "no-road.png", Environment.CurrentDirectory + ConfigSwitcher.RoadsLocalSvnDirectory + levelNumber + ".png");

        String message = String.Empty;

        // Registration and commit failures are logged only; the new row stays in the list.
        if (!SVNUtils.AddLevel(levelNumber, out message))
        {
            LogSvnError(message, "Leves were not added");
        }

        if (!CommandLineArguments.isNoNetwork())
        {
            if (!SVNUtils.CommitLevel(levelNumber, out message, "Level Added"))
            {
                LogSvnError(message, "Level were not commited");
            }
        }

        message = String.Empty;

        if (!SVNUtils.AddRoad(levelNumber, out message))
        {
            LogSvnError(message, "Road were not added");
        }
        if (!CommandLineArguments.isNoNetwork())
        {
            if (!SVNUtils.CommitRoad(levelNumber, out message, "Road Added"))
            {
                LogSvnError(message, "Road were not commited");
            }
        }
    }
}
