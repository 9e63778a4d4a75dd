/*
 * Offers version-control actions for the level that is being edited, and shows the outcome in a
 * message box. DrawGUI chooses what to show from two flags on the designer. When the level is not
 * locked, it offers Lock & Edit, Steal Lock after a failed lock, and Read-Only. When it is locked
 * and not read-only, it offers a commit comment, Unlock & Commit and Unlock & Revert. In read-only
 * mode only the last message is shown. The actual SVN work is done by the SVNUtils calls.
 */
using UnityEditor;
using UnityEngine;

public class SVNState : LevelDesigner.ILevelDesignerState
{
    /// <summary>
    /// Text shown in the message box. It stays empty, and no box is drawn, until the first action
    /// sets it.
    /// </summary>
    string mMessage = string.Empty;
    string mComment = string.Empty;
    private bool stealLockOption = false;
    private GUISkin skin = null;
    /// <summary>
    /// Success of the last lock or unlock call. It picks the "Success" or "Error" box style for
    /// mMessage.
    /// </summary>
    private bool mSuccess = false;
    /// <summary>
    /// Counts clicks on Unlock &amp; Revert. The first click only asks for confirmation. Every
    /// other action resets it to 0, so the two clicks must come one right after the other.
    /// </summary>
    private int nbRevert;
    
    public SVNState()
    {
    }

    #region ILevelDesignerState implementation

    public void Update(LevelDesigner ld)
    {
    }
    
    public void DrawGUI(LevelDesigner ld)
    {
        // Applies the skin loaded in EnterState, which supplies the "Success" and "Error" box
        // styles used below.
        GUI.skin = skin;
        GUILayout.BeginArea(new Rect(ld.DockingPoint.x + 20, ld.DockingPoint.y + 140, 300, 550));
        if (ld.mLocked == false)
        {
            if (GUILayout.Button("Lock & Edit", GUILayout.Height(50)))
            {
                string s = string.Empty;
                // Tries a normal lock, with false as the second argument. The second argument is
                // true only in the Steal Lock path.
                mSuccess = SVNUtils.LockLevel(ld.mParams.mLevelToLoad, false, out s);
                if (mSuccess)
                {
                    ld.mLocked = true;
                }
                else
                {
                    // After a failed lock, the Steal Lock button stays visible until an unlock
                    // succeeds.
                    stealLockOption = true;
                }

                mMessage = s;
                nbRevert = 0;
            }
            if (stealLockOption)
            {
                if (GUILayout.Button("Steal Lock", GUILayout.Height(50)))
                {
                    string s = string.Empty;
                    mSuccess = SVNUtils.LockLevel(ld.mParams.mLevelToLoad, true, out s);
                    if (mSuccess)
                    {
                        ld.mLocked = true;
                    }
                    mMessage = s;
                    nbRevert = 0;
                }
            }
            if (GUILayout.Button("Read-Only", GUILayout.Height(50)))
            {
                ld.readOnly = true;
                // Setting mLocked as well as readOnly leaves both branches above, so in read-only
                // mode this panel shows only the last message.
                ld.mLocked = true;
                nbRevert = 0;
            }
        }
        else if (ld.readOnly == false)
        {
            // The comment typed here is passed to CommitLevel as the commit message.
            GUILayout.Label("SVN Commit Comment :");
            mComment = GUILayout.TextArea(mComment, GUILayout.Width(300), GUILayout.Height(100));
            if (GUILayout.Button("Unlock & Commit", GUILayout.Height(50)))
            {
                string sUnlockMsg = string.Empty;
                mSuccess = SVNUtils.UnlockLevel(ld.mParams.mLevelToLoad, out sUnlockMsg);
                if (mSuccess)
                {
                    ld.mLocked = false;
                    stealLockOption = false;
                }

                string sCommitMsg = string.Empty;
                // The commit runs whether or not the unlock succeeded. The message joins both
                // results, but mSuccess reflects only the unlock.
                SVNUtils.CommitLevel(ld.mParams.mLevelToLoad, out sCommitMsg, mComment);
                mMessage = sUnlockMsg + " and " + sCommitMsg;
                nbRevert =0;
                
            }
            if (GUILayout.Button("Unlock & Revert", GUILayout.Height(50)))
            {
                // The first click only arms the revert and sets an error-styled warning; the
                // revert runs on the next click.
                if (nbRevert == 0)
                {
                    mSuccess = false;
                    mMessage = "Are you sure you want to revert and lose ALL YOUR CHANGES?, If so, Click Unlock & Revert Again";
                    nbRevert++;
                }
                else
                {
                    string sUnlockMsg = string.Empty;
                    mSuccess = SVNUtils.UnlockLevel(ld.mParams.mLevelToLoad, out sUnlockMsg);


                    if (mSuccess)
                    {
                        ld.mLocked = false;
                        stealLockOption = false;
                    }

                    string sCommitMsg = string.Empty;
                    SVNUtils.RevertLevel(ld.mParams.mLevelToLoad, out sCommitMsg);
                    mMessage = sUnlockMsg + "and" + sCommitMsg;
                    // After reverting, the designer goes back to the menu instead of staying on
                    // the level.
                    ld.BackToMenu();
                }
            }
        }

        if (mMessage != string.Empty)
        {
            if (mSuccess)
                GUILayout.Box(mMessage, "Success", GUILayout.Width(300), GUILayout.Height(100));
            else
                GUILayout.Box(mMessage, "Error", GUILayout.Width(300), GUILayout.Height(100));
        }
        GUILayout.EndArea();
    }

    public void EnterState(LevelDesigner ld)
    {
        // The message skin is loaded each time the state is entered. Until then skin is null.
        skin = AssetLoader.Load<GUISkin>("BoxMsgSkin");
    }

	public void LeaveState(LevelDesigner ld)
	{		
	}
#endregion
}
