/*
 * Builds sprite-sheet PNGs from per-frame crop images. The texture type is read from a file, a
 * platform is simulated to match, and the ProcessSheet coroutine groups SpriteSet's sprites by
 * manager. Each manager then becomes a CookSheet call: one textured mesh per frame, an
 * orthographic camera rendering them into a temporary render texture, and a pixel read-back saved
 * as PNG. The "All" type repeats this for every type index. Once the static IsCompleted flag is
 * set, Update commits the output folders a single time.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class TextureRemerger : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives the component; Start clears it and ProcessSheet sets it when every
    /// sheet is done.
    /// </summary>
    public static bool IsCompleted = false;
    private RisingTextureImporter.RisingTextureType CurrentTextureType = RisingTextureImporter.RisingTextureType.All;
    private static readonly string CropDir = Environment.SpecialFolder.MyDocuments + "/CropSprites";
    private static readonly string SpriteSetDir = Environment.SpecialFolder.MyDocuments + "/SpriteSets";
    private Dictionary<SpriteManagerInfo, List<SpriteInfo>> managerSprite = new Dictionary<SpriteManagerInfo, List<SpriteInfo>>();

    private void Start()
    {
        // Reset first so a value left by an earlier run cannot trigger Update's commit before this
        // run finishes.
        TextureRemerger.IsCompleted = false;
        this.RetrieveTextureType();
        // Maps the texture type to a simulated platform; any other value, including All, simulates
        // None, and ProcessSheet then picks each platform itself.
        if (this.CurrentTextureType == RisingTextureImporter.RisingTextureType.PC_HiDef)
        {
            PlatformConfig.SimulatePlatformSpecificConfig(PlatformConfig.Platform.PC);
        }
        else if (this.CurrentTextureType == RisingTextureImporter.RisingTextureType.iOS_HiDef)
        {
            PlatformConfig.SimulatePlatformSpecificConfig(PlatformConfig.Platform.iPad);
        }
        else if (this.CurrentTextureType == RisingTextureImporter.RisingTextureType.iOS_LowDef)
        {
            PlatformConfig.SimulatePlatformSpecificConfig(PlatformConfig.Platform.iPhone_LD);
        }
        else
        {
            PlatformConfig.SimulatePlatformSpecificConfig(PlatformConfig.Platform.None);
        }
        base.StartCoroutine(this.ProcessSheet());
    }

    private void Update()
    {
        // Once the flag is set, the commit below runs a single time and the component then
        // disables itself.
        if (!TextureRemerger.IsCompleted)
        {
            return;
        }
        bool isImportRun = false;
        string[] commandLineArgs = Environment.GetCommandLineArgs();
        for (int i = 0; i < commandLineArgs.Length; i++)
        {
            if (commandLineArgs[i] == "TextureImporterScript.ImportTexture")
            {
                isImportRun = true;
                break;
            }
        }
        this.enabled = false;
        TextureRemerger.CommitSVN();
        if (isImportRun)
        {
            UnityEngine.Debug.Log("*******************************************************\nImportataion Completed\n*******************************************************");
            return;
        }
        UnityEngine.Debug.Log("*******************************************************\nImportataion Completed\n*******************************************************");
    }

    private IEnumerator ProcessSheet()
    {
        SaveGameGlobals.Instance.HiDef = true;
        // A single type cooks one pass; All loops over every type index and re-initialises the
        // sprite set for each.
        if (CurrentTextureType != RisingTextureImporter.RisingTextureType.All)
        {
            SpriteSet.Init();
            managerSprite.Clear();
            foreach (SpriteInfo spriteInfo in SpriteSet.SpriteInfos)
            {
                PopulateManager(spriteInfo);
            }
            foreach (SpriteManagerInfo managerInfo in this.managerSprite.Keys)
            {
                // Yields between sheets so each sheet gets its own frame instead of all running in
                // one.
                yield return new WaitForSeconds(0f);
                // Managers whose name contains "_old" are skipped.
                if (!managerInfo.name.Contains("_old"))
                {
                    this.CookSheet(managerInfo);
                }
            }
        }
        else
        {
            int i = 0;
            // Index 0 simulates PC, 1 iPad, 2 iPhone_LD and any later index None.
            while (i < (int)RisingTextureImporter.RisingTextureType.Count)
            {
                if (i == 0)
                {
                    PlatformConfig.SimulatePlatformSpecificConfig(PlatformConfig.Platform.PC);
                }
                else if (i == 1)
                {
                    PlatformConfig.SimulatePlatformSpecificConfig(PlatformConfig.Platform.iPad);
                }
                else if (i == 2)
                {
                    PlatformConfig.SimulatePlatformSpecificConfig(PlatformConfig.Platform.iPhone_LD);
                }
                else
                {
                    PlatformConfig.SimulatePlatformSpecificConfig(PlatformConfig.Platform.None);
                }
                // Clearing the asset cache and resetting the sprite set before Init rebuilds
                // managerSprite from a fresh initialisation under the platform just simulated.
                AssetLoader.ClearCache();
                SpriteSet.ResetSpriteSet();
                SpriteSet.Init();
                managerSprite.Clear();
                foreach (SpriteInfo spriteInfo in SpriteSet.SpriteInfos)
                {
                    PopulateManager(spriteInfo);
                }

                // CookSheet and UpdateMaterial name crop and output folders after this value, so
                // it must be set before cooking this pass.
                CurrentTextureType = (RisingTextureImporter.RisingTextureType)i;
                foreach (SpriteManagerInfo smi in managerSprite.Keys)
                {
                    yield return new WaitForSeconds(0f);
                    if (!smi.name.Contains("_old"))
                    {
                        CookSheet(smi);
                    }
                }
                i++;
            }
        }
        TextureRemerger.IsCompleted = true;
        yield break;
    }

    private void RetrieveTextureType()
    {
        // Only the first line is read, and it must be an enum member name; a missing file or an
        // unknown name throws.
        StreamReader streamReader = File.OpenText(RisingTextureImporter.BASEDIR + "/CurrentTextureType");
        CurrentTextureType = (RisingTextureImporter.RisingTextureType)Enum.Parse(typeof(RisingTextureImporter.RisingTextureType), streamReader.ReadLine());
        streamReader.Close();
    }

    private static void CommitSVN()
    {
        RCS.Commit(RisingTextureImporter.ResourceDir);
        RCS.Commit(RisingTextureImporter.GraphicsDir);
    }

    private void PopulateManager(SpriteInfo spriteInfo)
    {
        // Groups sprites by their ManagerInfo, so each key later becomes one sheet holding all of
        // its sprites' frames.
        if (!this.managerSprite.ContainsKey(spriteInfo.ManagerInfo))
        {
            this.managerSprite[spriteInfo.ManagerInfo] = new List<SpriteInfo>();
        }
        this.managerSprite[spriteInfo.ManagerInfo].Add(spriteInfo);
    }

    private bool CookSheet(SpriteManagerInfo sm)
    {
        int sheetWidth = 0;
        int sheetHeight = 0;
        // pixelUV.x is a frame's left edge, so x plus width gives its right edge. pixelUV.y is its
        // lower edge measured down from the top, since UpdateMeshVertices flips it with height
        // minus y and builds the quad upward. Example: a frame at (100, 300) of size 50x40 gives
        // 150 and 300, rounded to a 256x512 sheet.
        foreach (SpriteInfo spriteInfo in this.managerSprite[sm])
        {
            foreach (AnimationInfo animationInfo in spriteInfo.Animations.Values)
            {
                foreach (Spriteoid spriteoid in animationInfo.Spriteoids)
                {
                    if (sheetWidth < spriteoid.pixelUV.x + spriteoid.spriteSize.x)
                    {
                        sheetWidth = (int)(spriteoid.pixelUV.x + spriteoid.spriteSize.x);
                    }
                    if (sheetHeight < spriteoid.pixelUV.y)
                    {
                        sheetHeight = (int)spriteoid.pixelUV.y;
                    }
                }
            }
        }
        sheetWidth = this.NextPowOfTwo(sheetWidth);
        sheetHeight = this.NextPowOfTwo(sheetHeight);
        // Every frame object and the camera are parented here, so destroying this one object at
        // the end removes the whole scene.
        GameObject sheetObject = new GameObject("SpriteManager / " + sm.name);
        RenderTexture renderTexture = RenderTexture.GetTemporary(sheetWidth, sheetHeight, 0, RenderTextureFormat.ARGB32);
        GameObject cameraObject = this.CreateCamera(sheetWidth, sheetHeight, renderTexture);
        cameraObject.transform.parent = sheetObject.transform;
        List<Mesh> meshes = new List<Mesh>();
        bool allFramesCooked = true;
        foreach (SpriteInfo spriteInfo in this.managerSprite[sm])
        {
            foreach (AnimationInfo animationInfo in spriteInfo.Animations.Values)
            {
                foreach (Spriteoid spriteoid in animationInfo.Spriteoids)
                {
                    GameObject frameObject = new GameObject(spriteInfo.name + "/" + animationInfo.Name + "/" + spriteoid.index);
                    frameObject.transform.parent = sheetObject.transform;
                    MeshFilter meshFilter = frameObject.AddComponent<MeshFilter>();
                    MeshRenderer meshRenderer = frameObject.AddComponent<MeshRenderer>();
                    Mesh mesh = meshFilter.mesh;
                    // Collected so the meshes can be cleared after rendering, whether or not the
                    // sheet was saved.
                    meshes.Add(mesh);
                    meshRenderer.castShadows = false;
                    meshRenderer.receiveShadows = false;
                    // Vertices and triangles are set up once here; CookSpriteoid then overwrites
                    // the positions and UVs.
                    this.InitVertexInfo(mesh);

                    bool frameCooked = this.CookSpriteoid(spriteoid, animationInfo, spriteInfo, meshRenderer, mesh, frameObject.transform, sheetWidth, sheetHeight);
                    mesh.RecalculateBounds();
                    // Once one frame's crop file is missing, allFramesCooked stays false, the sheet is not
                    // saved and the loops stop early.
                    allFramesCooked = frameCooked && allFramesCooked;
                    if (!allFramesCooked)
                    {
                        break;
                    }
                }
                if (!allFramesCooked)
                {
                    break;
                }
            }
            if (!allFramesCooked)
            {
                break;
            }
        }
        if (allFramesCooked)
        {
            // ReadRenderTarget reads the currently active render texture with ReadPixels, so the
            // read must come straight after this render into renderTexture.
            cameraObject.camera.RenderDontRestore();
            // The sheet file is named from the second '/'-separated part of the manager name,
            // lowercased; for example, "A/Heroes" gives "heroes.png". A name without '/' throws
            // here.
            string sheetPath = Directory.GetCurrentDirectory() + "/GeneratedSpriteSheets/Graphics/SpriteSets/" + this.CurrentTextureType.ToString() + "/" + sm.name.Split(new char[]{'/'})[1].ToLower() + ".png";
            bool sheetExisted = File.Exists(sheetPath);
            this.SaveRenderTarget(sheetWidth, sheetHeight, sheetPath);
            // Only files that did not exist before are added to version control; existing ones are
            // simply overwritten.
            if (!sheetExisted)
            {
                RisingTextureImporter.AddFileToSVN(sheetPath);
            }
            // An iOS_HiDef sheet is written a second time, unchanged, into the PC_LowDef folder.
            if (this.CurrentTextureType == RisingTextureImporter.RisingTextureType.iOS_HiDef)
            {
                sheetPath = Directory.GetCurrentDirectory() + "/GeneratedSpriteSheets/Graphics/SpriteSets/PC_LowDef/" + sm.name.Split(new char[]{'/'})[1].ToLower() + ".png";
                sheetExisted = File.Exists(sheetPath);
                this.SaveRenderTarget(sheetWidth, sheetHeight, sheetPath);
                if (!sheetExisted)
                {
                    RisingTextureImporter.AddFileToSVN(sheetPath);
                }
            }
        }
        foreach (Mesh mesh in meshes)
        {
            mesh.Clear();
        }

        UnityEngine.Object.DestroyImmediate(sheetObject);
        // Clears the active render texture before releasing the temporary one, so nothing still
        // points at the released texture.
        UnityEngine.RenderTexture.active = null;
        UnityEngine.RenderTexture.ReleaseTemporary(renderTexture);
        // Frees the per-frame textures and materials created by UpdateMaterial, which nothing
        // references once the scene is destroyed.
        Resources.UnloadUnusedAssets();
        return allFramesCooked;
    }

    private void InitVertexInfo(Mesh mesh)
    {
        // Vertices must be assigned before triangles, because Unity checks triangle indices
        // against the vertex count. Twelve vertices make three quads (0-3, 4-7, 8-11) of two
        // triangles each.
        mesh.vertices = new Vector3[12];
        mesh.colors = new Color[]
		{
			Color.white,
			Color.white,
			Color.white,
			Color.white,
			Color.white,
			Color.white,
			Color.white,
			Color.white,
			Color.white,
			Color.white,
			Color.white,
			Color.white
		};
        mesh.triangles = new int[]
		{
			0,
			3,
			1,
			3,
			2,
			1,
			4,
			7,
			5,
			7,
			6,
			5,
			8,
			11,
			9,
			11,
			10,
			9
		};
    }

    private bool CookSpriteoid(Spriteoid spriteoid, AnimationInfo animInfo, SpriteInfo spriteInfo, MeshRenderer meshRenderer, Mesh mesh, Transform transform, int width, int height)
    {
        bool materialReady = true;
        // Returns false when no crop file is found; the mesh is then left without positions and
        // CookSheet abandons the sheet.
        materialReady = this.UpdateMaterial(spriteoid, animInfo, spriteInfo, meshRenderer);
        if (!materialReady)
        {
            return materialReady;
        }
        this.UpdateMeshVertices(spriteoid, mesh, transform, width, height);
        return true;
    }

    private void UpdateMeshVertices(Spriteoid spriteoid, Mesh mesh, Transform transform, int width, int height)
    {
        Vector3 offset = spriteoid.pixelUV;
        // Flips y so rows counted from the top map to camera space counted from the bottom.
        // Example: with a sheet height of 512 and pixelUV.y of 300, the quad spans y 212 to 212
        // plus the sprite height.
        offset.y = height - offset.y;
        // Three quads share one rectangle of texture: one at z=10 widened by a pixel left and
        // right, one at z=0 widened by a pixel up and down, and an exact-size one at z=20.
        mesh.vertices = new Vector3[]
		{
			transform.TransformPoint(new Vector3(-1f, spriteoid.spriteSize.y, 10f) + offset),
			transform.TransformPoint(new Vector3(-1f, 0f, 10f) + offset),
			transform.TransformPoint(new Vector3(spriteoid.spriteSize.x + 1f, 0f, 10f) + offset),
			transform.TransformPoint(new Vector3(spriteoid.spriteSize.x + 1f, spriteoid.spriteSize.y, 10f) + offset),
			transform.TransformPoint(new Vector3(0f, spriteoid.spriteSize.y + 1f, 0f) + offset),
			transform.TransformPoint(new Vector3(0f, -1f, 0f) + offset),
			transform.TransformPoint(new Vector3(spriteoid.spriteSize.x, -1f, 0f) + offset),
			transform.TransformPoint(new Vector3(spriteoid.spriteSize.x, spriteoid.spriteSize.y + 1f, 0f) + offset),
			transform.TransformPoint(new Vector3(0f, spriteoid.spriteSize.y, 20f) + offset),
			transform.TransformPoint(new Vector3(0f, 0f, 20f) + offset),
			transform.TransformPoint(new Vector3(spriteoid.spriteSize.x, 0f, 20f) + offset),
			transform.TransformPoint(new Vector3(spriteoid.spriteSize.x, spriteoid.spriteSize.y, 20f) + offset)
		};
        int textureWidth = (int)spriteoid.spriteSize.x;
        int textureHeight = (int)spriteoid.spriteSize.y;
        textureWidth = this.NextPowOfTwo(textureWidth);
        textureHeight = this.NextPowOfTwo(textureHeight);
        // The crop sits in the lower-left of a power-of-two texture, so the UVs cover only that
        // part. Example: 100x60 pads to 128x64, giving UVs 0.78125 and 0.9375.
        float uvWidth = spriteoid.spriteSize.x / textureWidth;
        float uvHeight = spriteoid.spriteSize.y / textureHeight;
        mesh.uv = new Vector2[]
		{
			new Vector2(0f, uvHeight),
			new Vector2(0f, 0f),
			new Vector2(uvWidth, 0f),
			new Vector2(uvWidth, uvHeight),
			new Vector2(0f, uvHeight),
			new Vector2(0f, 0f),
			new Vector2(uvWidth, 0f),
			new Vector2(uvWidth, uvHeight),
			new Vector2(0f, uvHeight),
			new Vector2(0f, 0f),
			new Vector2(uvWidth, 0f),
			new Vector2(uvWidth, uvHeight)
		};
    }

    private bool UpdateMaterial(Spriteoid spriteoid, AnimationInfo animInfo, SpriteInfo spriteInfo, MeshRenderer meshRenderer)
    {
        string textureTypeName = this.CurrentTextureType.ToString();
        string sheetName = spriteInfo.ManagerInfo.name.Split(new char[]{'/'})[1].ToLower();
        // Crop files live under type/sheet/sprite/animation folders and are named
        // index_sheet_sprite_animation.png.
        string cropPath = string.Concat(new object[]
		{
			CropDir,
			"/",
			textureTypeName,
			"/",
			sheetName,
			"/",
			spriteInfo.name,
			"/",
			animInfo.Name,
			"/",
			spriteoid.index,
			"_",
			sheetName,
			"_",
			spriteInfo.name,
			"_",
			animInfo.Name,
			".png"
		});
        // Tries three spellings of the index that differ only in zero padding. Example: index 7 is
        // tried as "7", then "007", then "0000007".
        if (!File.Exists(cropPath))
        {
            cropPath = string.Concat(new object[]
			{
				CropDir,
				"/",
				textureTypeName,
				"/",
				sheetName,
				"/",
				spriteInfo.name,
				"/",
				animInfo.Name,
				"/",
				string.Format("{0:000}", spriteoid.index),
				"_",
				sheetName,
				"_",
				spriteInfo.name,
				"_",
				animInfo.Name,
				".png"
			});
            if (!File.Exists(cropPath))
            {
                cropPath = string.Concat(new object[]
				{
					CropDir,
					"/",
					textureTypeName,
					"/",
					sheetName,
					"/",
					spriteInfo.name,
					"/",
					animInfo.Name,
					"/",
					string.Format("{0:0000000}", spriteoid.index),
					"_",
					sheetName,
					"_",
					spriteInfo.name,
					"_",
					animInfo.Name,
					".png"
				});
                if (!File.Exists(cropPath))
                {
                    return false;
                }
            }
        }
        int cropWidth = (int)spriteoid.spriteSize.x;
        int cropHeight = (int)spriteoid.spriteSize.y;
        byte[] data = File.ReadAllBytes(cropPath);
        Texture2D cropTexture = new Texture2D(cropWidth, cropHeight);
        // LoadImage resizes the texture to the PNG's own dimensions, so the sizes passed to the
        // constructor are only a starting size.
        cropTexture.LoadImage(data);
        int width = this.NextPowOfTwo(cropWidth);
        int height = this.NextPowOfTwo(cropHeight);
        Color[] pixels = cropTexture.GetPixels();
        Texture2D paddedTexture = new Texture2D(width, height, cropTexture.format, false);
        // The crop pixels go into the lower-left block of the padded texture, matching the UV
        // range set in UpdateMeshVertices.
        paddedTexture.SetPixels(0, 0, cropWidth, cropHeight, pixels, 0);
        paddedTexture.Apply();
        Material material = new Material(AssetLoader.Load<Shader>("Shaders/PixelCopy"));
        material.mainTexture = paddedTexture;
        meshRenderer.material = material;
        return true;
    }

    private GameObject CreateCamera(int width, int height, RenderTexture renderTexture)
    {
        GameObject cameraObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("BackgroundRT/CameraRTPC")) as GameObject;
        cameraObject.name = "camObject";
        // Centres the camera on the sheet, and an orthographic size of half the height makes the
        // view span y 0 to height. Example: a 256x512 sheet puts the camera at (128, 256) with
        // size 256.
        cameraObject.transform.position = new Vector3(width * 0.5f, height * 0.5f, cameraObject.transform.position.z);
        Camera renderCamera = cameraObject.camera;
        renderCamera.cullingMask = -1;
        renderCamera.clearFlags = CameraClearFlags.SolidColor;
        // Cleared to transparent black, so sheet areas that no frame covers stay at alpha 0 in the
        // PNG.
        renderCamera.backgroundColor = new Color(0f, 0f, 0f, 0f);
        renderCamera.orthographicSize = (float)(height / 2);
        if (GraphicUtils.IsDirect3D)
        {
            // Shifts half a pixel so that texels line up with pixel centres under Direct3D's
            // pixel-centre convention.
            cameraObject.transform.Translate(0.5f, 0.5f, 0f);
        }
        renderCamera.targetTexture = renderTexture;
        return cameraObject;
    }

    private void SaveRenderTarget(int width, int height, string file)
    {
        byte[] bytes = this.ReadRenderTarget(width, height);
        // Creates any missing folders; an existing file at the path is overwritten.
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, bytes);
    }

    private byte[] ReadRenderTarget(int width, int height)
    {
        Texture2D texture2D = new Texture2D(width, height, TextureFormat.ARGB32, false);
        // Copies from the currently active render texture, starting at its lower-left corner.
        texture2D.ReadPixels(new Rect(0f, 0f, width, height), 0, 0, false);
        texture2D.Apply();
        byte[] result = texture2D.EncodeToPNG();
        // Destroyed right after encoding, since a new texture is created for every sheet written.
        UnityEngine.Object.DestroyImmediate(texture2D);
        return result;
    }

    private int NextPowOfTwo(int v)
    {
        // Spreads the highest set bit of v-1 into every lower bit, then adds one. Examples: 100
        // gives 128, 128 stays 128, 1 stays 1 and 0 gives 0. Inputs above 2^30 overflow to a
        // negative value.
        v--;
        v |= v >> 1;
        v |= v >> 2;
        v |= v >> 4;
        v |= v >> 8;
        v |= v >> 16;
        v++;
        return v;
    }
}
