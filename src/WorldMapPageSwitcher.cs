/*
 * World-map page switching setup. Start finds the AutoAdjustingCamera, records its position,
 * attaches a UnityTween to it and caches the WorldMapGUI. Update is virtual and does nothing in
 * this class.
 */
using UnityEngine;

[RequireComponent(typeof(Button))]
public class WorldMapPageSwitcher : MonoBehaviour
{	
	protected UnityTween mTweenComponent 	   = null  ;
	protected GameObject mCamObject            = null  ;
    protected WorldMapGUI mWorlMapGUI          = null;
	protected bool mClicked					   = false;
	protected Vector3 mOriginalPosition        = new Vector3(0.0f, 0.0f, 0.0f) ;

	void Start()
	{
		mCamObject = GameObject.Find("AutoAdjustingCamera");	
		mOriginalPosition = mCamObject.transform.position;	
		mTweenComponent = mCamObject.AddComponent<UnityTween>();
        mWorlMapGUI = GameObject.Find("WorldMapGui").GetComponent<WorldMapGUI>();
    }
	
	public virtual void Update()
	{

	}
}
