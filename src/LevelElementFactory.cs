/*
 * Turns parsed level-description entries into scene objects and registry entries; each entry is a
 * dictionary of named nodes whose TYPE value picks what gets built. CreateLevelElement sends each
 * entry either to the in-game path, which hands resources, background, buildings, decors,
 * waypoints, connections and objectives to their managers, or to the level-editor path, which
 * builds the same things and also passes each result to the scene's LevelDesigner. Static state
 * carries across calls: ResetFactory must run before a level loads so the waypoint counter starts
 * at zero and the decor list exists. Waypoints must be created before any connection that names
 * them, because connections look their locations up in RouteEngine by ID. In game, plain decors
 * are only recorded as DecorElement values, while the editor instantiates a sprite for each.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using RouteEngine;

using Random = UnityEngine.Random;

public class LevelElementFactory {
	
	/// <summary>
	/// Plain record of a decor that was not instantiated: the sprite data plus its position and
	/// draw layer, as read from the level entry in the in-game path of CreateDecorsElement.
	/// </summary>
	public struct DecorElement {
		public SpriteInfo spriteInfo;
		public int x;
		public int y;
		public int layer;
	}
	
	/// <summary>
	/// Filled only by the in-game branch of CreateDecorsElement. It stays null until ResetFactory
	/// assigns a new list, so adding an in-game decor before that throws.
	/// </summary>
	public static List<DecorElement> DecorElements { get; set; }

    /// <summary>
    /// Counts waypoints created since the last reset. CreateWaypoint uses it to name each waypoint
    /// object and to decide whether the shared container must be created (count 0) or found by
    /// name.
    /// </summary>
    public static int waypoint_count = 0;

    /// <summary>
    /// Call before loading a level. Setting the count back to 0 makes the next waypoint build a new
    /// "Waypoint Container", and the decor list is replaced rather than cleared.
    /// </summary>
    public static void ResetFactory()
    {
        waypoint_count = 0;
        DecorElements = new List<DecorElement>();
    }

    /// <summary>
    /// Single entry point per level entry. The mode flag picks the builder, and BigBrother is reset
    /// after every element, whichever branch ran.
    /// </summary>
    public static void CreateLevelElement(Dictionary<string, Node> elementData)
    {       
		if(ConfigSwitcher.IsLevelEditor)
		{
			CreateLevelElementLevelEditor(elementData);
		}
		else
		{
			CreateLevelElementInGame(elementData);
		}
        // Runs even when the entry's TYPE was unknown and only a warning was logged.
        BigBrother.Instance().Reset();
    }

    /// <summary>
    /// Dispatches on the TYPE value. Each case reads its keys with the dictionary indexer, so a
    /// missing key throws KeyNotFoundException, and a node of another type becomes null through
    /// "as" and fails when its value is read.
    /// </summary>
    public static void CreateLevelElementInGame(Dictionary<string, Node> elementData)
    {
        switch ((elementData["TYPE"] as ValueNode).value)
        {
            case "STARTINGRESOURCES":   // Gold, Stone, Joy, Priest, Builder, Level Timer, Timer Sound Threshold, Eggs
                // The eleven values go positionally in this order: gold, stones, joy, priests,
                // builders, level time in seconds, timer sound threshold, then four egg counts.
                // Reordering keys here changes which resource gets which value.
                ResourceManager.Instance().SetInitialResources(
                    (elementData["GOLD"] as IntNode).intValue,
                    (elementData["STONES"] as IntNode).intValue,
                    (elementData["JOY"] as IntNode).intValue,
                    (elementData["PRIESTS"] as IntNode).intValue,
                    (elementData["BUILDERS"] as IntNode).intValue,
                    (elementData["LEVELTIMEINSECOND"] as IntNode).intValue,
                    (elementData["TIMERSOUNDTHRESHOLD"] as IntNode).intValue,
                    (elementData["FOODEGG"] as IntNode).intValue,
                    (elementData["ROCKEGG"] as IntNode).intValue,
                    (elementData["UNKNOWNFASTEGG"] as IntNode).intValue,
                    (elementData["UNKNOWNSLOWEGG"] as IntNode).intValue);
                break;
            case "BACKGROUND":
                CreateBackground(elementData);
                break;
            case "BUILDING":
                // Buildings come from the level entry only when serialization is disabled or when
                // the load parameters do not say a game is being continued. In a continued game
                // with serialization on, this case creates nothing.
                if(!ConfigSwitcher.IsSerializationDisabled)
                {
                    if(!LoadLevelHelper.GetOrCreateParamObject().mContinueGame)
                        CreateBuilding(elementData);
                }
                else
                    CreateBuilding(elementData);
                break;
            case "DECORS":   // Also needs X and Y position
                CreateDecorsElement(elementData);
                break;
            case "DECORS_ANIM":   // Also needs X and Y position
                CreateDecorsAnimElement(elementData);
                break;
            case "WAYPOINT":
                CreateWaypoint(elementData);
                break;
            case "CONNECTION":
                CreateConnection(elementData);
                break;
            case "OBJECTIVE":
                CreateObjective(elementData);
                break;
            default:
                Debug.LogWarning("Unknown Element : " + (elementData["TYPE"] as StringNode).stringValue);
                break;
        }
    }

    /// <summary>
    /// Editor variant: builds each element the same way as the game but also hands the result to
    /// the LevelDesigner component on the scene object named "LevelDesigner", which must exist
    /// before any entry is processed.
    /// </summary>
    public static void CreateLevelElementLevelEditor(Dictionary<string, Node> elementData)
    {
        LevelDesigner leveldesigner = GameObject.Find("LevelDesigner").GetComponent<LevelDesigner>();
		switch ((elementData["TYPE"] as ValueNode).value)
        {
            case "STARTINGRESOURCES":   // Gold, Stone, Joy, Priest, Builder, Level Timer, Timer Sound Threshold, Eggs
                ResourceManager.Instance().SetInitialResources(
                    (elementData["GOLD"] as IntNode).intValue,
                    (elementData["STONES"] as IntNode).intValue,
                    (elementData["JOY"] as IntNode).intValue,
                    (elementData["PRIESTS"] as IntNode).intValue,
                    (elementData["BUILDERS"] as IntNode).intValue,
                    (elementData["LEVELTIMEINSECOND"] as IntNode).intValue,
                    (elementData["TIMERSOUNDTHRESHOLD"] as IntNode).intValue,
                    (elementData["FOODEGG"] as IntNode).intValue,
                    (elementData["ROCKEGG"] as IntNode).intValue,
                    (elementData["UNKNOWNFASTEGG"] as IntNode).intValue,
                    (elementData["UNKNOWNSLOWEGG"] as IntNode).intValue);
                // Same eleven values, in the same order, kept by the designer alongside the
                // ResourceManager call above.
                leveldesigner.StoreStartingResoucesInfo(
                    (elementData["GOLD"] as IntNode).intValue,
                    (elementData["STONES"] as IntNode).intValue,
                    (elementData["JOY"] as IntNode).intValue,
                    (elementData["PRIESTS"] as IntNode).intValue,
                    (elementData["BUILDERS"] as IntNode).intValue,
                    (elementData["LEVELTIMEINSECOND"] as IntNode).intValue,
                    (elementData["TIMERSOUNDTHRESHOLD"] as IntNode).intValue,
                    (elementData["FOODEGG"] as IntNode).intValue,
                    (elementData["ROCKEGG"] as IntNode).intValue,
                    (elementData["UNKNOWNFASTEGG"] as IntNode).intValue,
                    (elementData["UNKNOWNSLOWEGG"] as IntNode).intValue);
                break;
            case "BACKGROUND":
                leveldesigner.StoreBackgroundInfo(CreateBackground(elementData));
                break;
            case "BUILDING":
                // Unlike the in-game path, buildings are always created here, whatever the
                // serialization and continue-game settings.
                leveldesigner.StoreBuildingInfo(CreateBuilding(elementData));
                break;
            case "DECORS":  // Also needs X and Y position
                // In editor mode CreateDecorsElement instantiates and returns a Sprite, so the
                // designer gets a live object, not null.
                leveldesigner.StoreDecoInfo(CreateDecorsElement(elementData));
                break;
            case "DECORS_ANIM":   // Also needs X and Y position
                leveldesigner.StoreDecoAnimInfo(CreateDecorsAnimElement(elementData));
                break;
            case "WAYPOINT":
                leveldesigner.StoreWayPoints(CreateWaypoint(elementData));
                break;
            case "CONNECTION":
                // CreateConnection returns null for a pair that is already connected, so only new
                // connections reach the designer.
                Connection conn = CreateConnection(elementData);
                if (conn != null)
                    leveldesigner.StoreConnections(conn);
                break;
            case "OBJECTIVE":
                leveldesigner.StoreObjective(CreateObjective(elementData));
                break;
            default:
                Debug.LogWarning("Unknown Element : " + elementData["TYPE"]);
                break;
        }
    }

    /// <summary>
    /// Both operands are ints, so each axis is 1024 divided by the texture size with the fraction
    /// dropped: a 512x256 texture gives (2, 4), and a 1024 texture gives 1, meaning it tiles that
    /// many times across the material.
    /// </summary>
    static Vector2 GetTextureScale(Texture tex)
    {
        return new Vector2(0, 0)
        {
            x = 1024 / tex.width,
            y = 1024 / tex.height
        };

    }

    /// <summary>
    /// Reuses the existing scene object "BackgroundLevel" rather than instantiating one. Road and
    /// ground textures are chosen by the entry's ROAD and GROUND names, while the road mask is
    /// chosen by the level number from the load parameters, e.g. level 7 loads "RoadMasks/7".
    /// </summary>
    public static GameObject CreateBackground(Dictionary<string, Node> element)
    {
        GameObject background = GameObject.Find("BackgroundLevel");
        string roadName = "Backgrounds/Road/" + (element["ROAD"] as StringNode).stringValue;
        string roadMaskName = "RoadMasks/" + LoadLevelHelper.GetOrCreateParamObject().mLevelToLoad;
        string groundName = "Backgrounds/Ground/" + (element["GROUND"] as StringNode).stringValue;

        var loadedRoad = AssetLoader.Load<Texture>(roadName);
        var loadedRoadMask = AssetLoader.Load<Texture>(roadMaskName);
        var loadedGround = AssetLoader.Load<Texture>(groundName);

        // These checks only log; execution continues with whatever was loaded.
        if (background == null)
            Debug.LogWarning(" background IsNull");

        if (loadedRoad == null)
            Debug.LogWarning(" Road IsNull : " + roadName);

        if (loadedRoadMask == null)
            Debug.LogWarning(" Mask IsNull");

        if (loadedGround == null)
            Debug.LogWarning(" Ground IsNull : " + groundName);

        Vector2 bgScale = GetTextureScale(loadedGround);
        // The mask stays at scale 1 so it covers the whole background once, while the ground and
        // road textures repeat according to GetTextureScale.
        Vector2 maskScale = new Vector2(1, 1);
        Vector2 roadScale = GetTextureScale(loadedRoad);

        // The material receives ground, road mask and road textures under these three shader
        // property names. The mask selects where the road texture shows over the ground.
        background.renderer.material.SetTexture("_MainTex", loadedGround);
        background.renderer.material.SetTexture("_BlendTex", loadedRoadMask);
        background.renderer.material.SetTexture("_TileTex", loadedRoad);

        background.renderer.material.SetTextureScale("_MainTex", bgScale);
        background.renderer.material.SetTextureScale("_BlendTex", maskScale);
        background.renderer.material.SetTextureScale("_TileTex", roadScale);

        // WATER TEXTURES
        if (element.ContainsKey("WATER"))
        {
            string waterName = "Backgrounds/Water/" + (element["WATER"] as StringNode).stringValue;
            string waterMaskName = "WaterMasks/" + LoadLevelHelper.GetOrCreateParamObject().mLevelToLoad;

            var loadedWater = AssetLoader.Load<Texture>(waterName);
            var loadedWaterMask = AssetLoader.Load<Texture>(waterMaskName);

            if (loadedWaterMask == null)
                Debug.LogWarning(" WaterMask IsNull");

            Vector2 waterMaskScale = new Vector2(1, 1);
            background.renderer.material.SetTexture("_WaterBlendTex", loadedWaterMask);
            background.renderer.material.SetTextureScale("_WaterBlendTex", waterMaskScale);

            if (loadedWater != null)
            {
                Vector2 waterScale = GetTextureScale(loadedWater);
                background.renderer.material.SetTexture("_WaterTex", loadedWater);
                background.renderer.material.SetTextureScale("_WaterTex", waterScale);
            }
            else
                Debug.LogWarning(" Water IsNull");

            // When the SVN switch is on, the mask set above is replaced by one read from disk. The
            // water mask is reloaded only inside this branch, so entries without WATER get no
            // water mask.
            if (ConfigSwitcher.IsLoadFromSVN)
                LoadMaskFromSVN("Water", LoadLevelHelper.GetOrCreateParamObject().mLevelToLoad);
        }

        // Road mask override from disk runs last, after the asset-loaded mask, so the disk file
        // wins.
        if (ConfigSwitcher.IsLoadFromSVN)
            LoadMaskFromSVN("Road", LoadLevelHelper.GetOrCreateParamObject().mLevelToLoad);

        // Position comes from float nodes, unlike buildings and decors, which use int nodes.
        background.transform.position = new Vector3((element["POSX"] as FloatNode).floatValue, (element["POSY"] as FloatNode).floatValue, (element["POSZ"] as FloatNode).floatValue);
        return background;
    }

    /// <summary>
    /// Picks "SVN/&lt;name&gt;Masks/&lt;level&gt;.png" if that file exists, else
    /// "SVN/&lt;name&gt;Masks/no-&lt;name&gt;.png"; for Road and level 7 that is
    /// "SVN/RoadMasks/7.png" or "SVN/RoadMasks/no-Road.png". The existence check uses the relative
    /// path as given, while the load URL puts the folder above Application.dataPath in front of it.
    /// </summary>
    public static void LoadMaskFromSVN(string maskName, int level)
    {
        string imagePath = string.Empty;
        if(File.Exists("SVN/" + maskName + "Masks/" + level + ".png"))
        {
            imagePath = "SVN/" + maskName + "Masks/" + level + ".png";
        }
        else
        {
            imagePath = "SVN/" + maskName + "Masks/no-" + maskName + ".png";
        }

        WWW www = new WWW("file://" + Path.GetDirectoryName(Application.dataPath) + "/" + imagePath);

        // Spins until the WWW request finishes, so this call blocks the caller until the file is
        // read.
        while(!www.isDone)
        {
        }

        // The mask name decides the shader property: "Road" targets _BlendTex and "Water" targets
        // _WaterBlendTex, matching the properties CreateBackground set from assets.
        if(www.texture != null)
        {
            GameObject background = GameObject.Find("BackgroundLevel");
            Vector2 maskScale = new Vector2(1, 1);

            string textureName = string.Empty;
            if(maskName == "Road")
            {
                textureName = "_BlendTex";
            }
            else if(maskName == "Water")
            {
                textureName = "_WaterBlendTex";
            }

            background.renderer.material.SetTexture(textureName, www.texture);
            background.renderer.material.SetTextureScale(textureName, maskScale);
        }
    }

    /// <summary>
    /// Different from the dictionary overload: this instantiates a new copy of a prefab under
    /// "Backgrounds/" and places it, instead of retexturing the scene's existing background.
    /// </summary>
    public static GameObject CreateBackground(string prefab, Vector3 pos)
    {
        GameObject background = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Backgrounds/" + prefab)) as GameObject;
        background.transform.position = pos;
        return background;
    }

    /// <summary>
    /// Wraps loose arguments into the same dictionary form the level file uses. The instance fields
    /// are copied after the type and position, so an instance field with key BUILDINGTYPE, POSX or
    /// POSY overrides the argument.
    /// </summary>
    public static Building CreateBuilding(string type, int posX, int posY, Dictionary<string, Node> instance_fields)
    {
        Dictionary<string, Node> element = new Dictionary<string, Node>();
        element["BUILDINGTYPE"] = new StringNode("BUILDINGTYPE", type);
	    element["POSX"] = new IntNode("POSX", posX);
        element["POSY"] = new IntNode("POSY", posY); 
        foreach (KeyValuePair<string, Node> kvp in instance_fields)
        {
            element[kvp.Key] = kvp.Value;
        }
        return CreateBuilding(element);
    }

    public static Building CreateBuilding(Dictionary<string, Node> element)
    {
        return Building.CreateBuilding(element);
    }

    /// <summary>
    /// Mode-dependent: the editor gets a positioned Sprite it can manipulate, while the game only
    /// appends a DecorElement record to DecorElements and returns null, so in-game callers must not
    /// use the return value.
    /// </summary>
    public static Sprite CreateDecorsElement(Dictionary<string, Node> element)
    {
		if(ConfigSwitcher.IsLevelEditor)
		{
	        Sprite sprite = SpriteSet.InstanciateSprite((element["SPRITE"] as StringNode).stringValue);
	        // Draw layer as Z order is switched on before the layer is set, so the layer read from
	        // LAYER orders this sprite against others.
	        sprite.SetDrawLayerAsZOrder(true);
	        Vector2 position = new Vector2((element["POSX"] as IntNode).intValue, (element["POSY"] as IntNode).intValue);
	        sprite.SetDrawLayer((element["LAYER"] as IntNode).intValue);
	        sprite.SetPosition(position);
	        return sprite;
		}
		else
		{
			DecorElement decorElement;
			decorElement.spriteInfo = SpriteSet.GetSpriteInfo((element["SPRITE"] as StringNode).stringValue);
			decorElement.x = (element["POSX"] as IntNode).intValue;
			decorElement.y = (element["POSY"] as IntNode).intValue;
			decorElement.layer = (element["LAYER"] as IntNode).intValue;
			DecorElements.Add(decorElement);
			return null;
		}
    }

    /// <summary>
    /// Creates a new GameObject per call and fills a DecorAnimInfo from the entry. Every listed key
    /// is required, including the three sound names and the random-sound frequency range.
    /// </summary>
    public static DecorAnim CreateDecorsAnimElement(Dictionary<string, Node> element)
    {
        GameObject go = new GameObject("DecorAnim");
        DecorAnim decorAnim = go.AddComponent<DecorAnim>();
        DecorAnimInfo decorAnimInfo = new DecorAnimInfo();
        decorAnimInfo.spriteName = (element["SPRITE"] as StringNode).stringValue;
        decorAnimInfo.animName = (element["ANIM"] as StringNode).stringValue;
        decorAnimInfo.actionSoundName = (element["ACTIONSOUND"] as StringNode).stringValue;
        decorAnimInfo.loopSoundName = (element["LOOPSOUND"] as StringNode).stringValue;
        decorAnimInfo.randomSoundName = (element["RANDOMSOUND"] as StringNode).stringValue;
        decorAnimInfo.randomSoundMinFrequency = (element["RANDOMSOUNDMINFREQUENCY"] as IntNode).intValue;
        decorAnimInfo.randomSoundMaxFrequency = (element["RANDOMSOUNDMAXFREQUENCY"] as IntNode).intValue;
        decorAnimInfo.position = new Vector2((element["POSX"] as IntNode).intValue, (element["POSY"] as IntNode).intValue);
        decorAnimInfo.destination = new Vector2((element["DESTX"] as IntNode).intValue, (element["DESTY"] as IntNode).intValue);
        decorAnimInfo.loop = (element["LOOP"] as BoolNode).boolValue;
        decorAnimInfo.minFrequency = (element["MINFREQUENCY"] as IntNode).intValue;
        decorAnimInfo.maxFrequency = (element["MAXFREQUENCY"] as IntNode).intValue;
        decorAnimInfo.layer = (element["LAYER"] as IntNode).intValue;
        decorAnimInfo.speedVariation = (element["SPEED"] as FloatNode).floatValue;
        decorAnim.SetAnimInfo(decorAnimInfo);
        return decorAnim;
    }

    /// <summary>
    /// Argument-based variant of the above. It sets no random sound name or random-sound
    /// frequencies, so those keep their DecorAnimInfo defaults.
    /// </summary>
    public static DecorAnim CreateDecorsAnimElement(string spritename, string animname, string actionSound, string loopSound, int posx, int posy, int layer, int destx, int desty, bool loop, int minfreq, int maxfreq, float speed)
    {
        GameObject go = new GameObject("DecorAnim");
        DecorAnim decorAnim = go.AddComponent<DecorAnim>();
        DecorAnimInfo decorAnimInfo = new DecorAnimInfo();
        decorAnimInfo.spriteName = spritename;
        decorAnimInfo.animName = animname;
        decorAnimInfo.actionSoundName = actionSound;
        decorAnimInfo.loopSoundName = loopSound;
        decorAnimInfo.position = new Vector2(posx, posy);
        decorAnimInfo.destination = new Vector2(destx, desty);
        decorAnimInfo.loop = loop;
        decorAnimInfo.minFrequency = minfreq;
        decorAnimInfo.maxFrequency = maxfreq;
        decorAnimInfo.layer = layer;
        decorAnimInfo.speedVariation = speed;

        decorAnim.SetAnimInfo(decorAnimInfo);
        return decorAnim;
    }

    /// <summary>
    /// Editor-style sprite creation from plain arguments. Unlike the dictionary overload, it always
    /// instantiates a sprite whatever the mode.
    /// </summary>
    public static Sprite CreateDecorsElement(string spritename, int posx, int posy, int layer)
    {
        Sprite sprite = SpriteSet.InstanciateSprite(spritename);
        sprite.SetDrawLayerAsZOrder(true);
        Vector2 position = new Vector2((float)posx, (float)posy);
        sprite.SetPosition(position);
        sprite.SetDrawLayer(layer);
        return sprite;
    }

    /// <summary>
    /// Turns a grid cell into a route node: the cell's screen-center position places both a named
    /// child object and a RouteEngine Location. The ID may be a string or an int node; ints are
    /// converted to their decimal text so connections can find the location by the same string.
    /// </summary>
    public static Location CreateWaypoint(Dictionary<string, Node> element)
    {
        GameObject container = null;
        // The first waypoint after a reset creates the shared container; later ones find it by
        // name, so it must not be renamed or destroyed between waypoints.
        if (waypoint_count == 0)
        {
            container = new GameObject("Waypoint Container");
        }
        else
        {
            container = GameObject.Find("Waypoint Container");
        }
        // Names run Waypoint_0, Waypoint_1, and so on in creation order, because the counter goes
        // up only after the location is registered.
        GameObject go_waypoint = new GameObject("Waypoint_" + waypoint_count);
        
        go_waypoint.transform.parent = container.transform;

        Vector2 position = Grid.Instance().GetScreenCenterPosition((element["POSX"] as IntNode).intValue, (element["POSY"] as IntNode).intValue);
        go_waypoint.transform.position = position;
        Location waypoint = new Location((element["ID"] is StringNode) ? (element["ID"] as StringNode).stringValue : (element["ID"] as IntNode).intValue.ToString(), position);
        
        // Location computes its own grid position from the screen position. A difference from the
        // entry's POSX/POSY is only logged, and the waypoint is still registered.
        if (waypoint.GridPosX != (element["POSX"] as IntNode).intValue || waypoint.GridPosY != (element["POSY"] as IntNode).intValue)
        {
            Debug.LogWarning("GridPos mismatch");
        }
        
        RouteEngine.RouteEngine.Add(waypoint);

        waypoint_count++;

        return waypoint;
    }

    /// <summary>
    /// Both endpoint IDs are resolved through RouteEngine, so the waypoints must already be
    /// registered. IDs go through the same string-or-int conversion as in CreateWaypoint.
    /// </summary>
    public static Connection CreateConnection(Dictionary<string, Node> element)
    {
        Location location1 = RouteEngine.RouteEngine.FindLocation((element["LOCATION_1"] is StringNode) ? (element["LOCATION_1"] as StringNode).stringValue : (element["LOCATION_1"] as IntNode).intValue.ToString());
        Location location2 = RouteEngine.RouteEngine.FindLocation((element["LOCATION_2"] is StringNode) ? (element["LOCATION_2"] as StringNode).stringValue : (element["LOCATION_2"] as IntNode).intValue.ToString());
        // A pair counts as a duplicate in either direction: A-B and B-A both match, and the method
        // returns null without adding anything.
        foreach (Connection conn in RouteEngine.RouteEngine.Connections)
        {
            if (((conn.A == location1) && (conn.B == location2)) || ((conn.B == location1) && (conn.A == location2)))
            {
                Debug.LogWarning("Duplicate connection between " + location1.Identifier + ":" + location1.GridCoord + " and " + location2.Identifier + ":" + location2.GridCoord);
                return null;
            }
        }
        // The third argument is the straight-line distance between the two positions, truncated to
        // int: (0,0) to (3,4) gives 5, and (0,0) to (1,1) gives 1.414, which becomes 1.
        Connection connection = new Connection(location1, location2, Mathf.Abs((int)(location1.Position - location2.Position).magnitude));
        RouteEngine.RouteEngine.Add(connection);
        return connection;
    }

    /// <summary>
    /// Every key read here is required. The value is copied as given, and the filled objective is
    /// registered with ObjectiveManager before it is returned.
    /// </summary>
    public static Objective CreateObjective(Dictionary<string, Node> element)
    {
        Objective objective = new Objective();
        objective.Description = (element["DESCRIPTION"] as StringNode).stringValue;
        objective.RequiredGold = (element["REQUIRED_GOLD"] as IntNode).intValue;
        objective.RequiredStone = (element["REQUIRED_STONE"] as IntNode).intValue;
        objective.RequiredJoy = (element["REQUIRED_JOY"] as IntNode).intValue;
        objective.RequiredBuilder = (element["REQUIRED_BUILDER"] as IntNode).intValue;
        objective.RequiredPriest = (element["REQUIRED_PRIEST"] as IntNode).intValue;

        // The house requirement keys follow the pattern level index then sub-index, 1_0 through
        // 4_3, each going into the property with the same digits.
        objective.RequiredHouseLevel1_0 = (element["REQUIRED_HOUSE_LEVEL_1_0"] as IntNode).intValue;
        objective.RequiredHouseLevel1_1 = (element["REQUIRED_HOUSE_LEVEL_1_1"] as IntNode).intValue;
        objective.RequiredHouseLevel1_2 = (element["REQUIRED_HOUSE_LEVEL_1_2"] as IntNode).intValue;
        objective.RequiredHouseLevel1_3 = (element["REQUIRED_HOUSE_LEVEL_1_3"] as IntNode).intValue;
        objective.RequiredHouseLevel2_0 = (element["REQUIRED_HOUSE_LEVEL_2_0"] as IntNode).intValue;
        objective.RequiredHouseLevel2_1 = (element["REQUIRED_HOUSE_LEVEL_2_1"] as IntNode).intValue;
        objective.RequiredHouseLevel2_2 = (element["REQUIRED_HOUSE_LEVEL_2_2"] as IntNode).intValue;
        objective.RequiredHouseLevel2_3 = (element["REQUIRED_HOUSE_LEVEL_2_3"] as IntNode).intValue;
        objective.RequiredHouseLevel3_0 = (element["REQUIRED_HOUSE_LEVEL_3_0"] as IntNode).intValue;
        objective.RequiredHouseLevel3_1 = (element["REQUIRED_HOUSE_LEVEL_3_1"] as IntNode).intValue;
        objective.RequiredHouseLevel3_2 = (element["REQUIRED_HOUSE_LEVEL_3_2"] as IntNode).intValue;
        objective.RequiredHouseLevel3_3 = (element["REQUIRED_HOUSE_LEVEL_3_3"] as IntNode).intValue;
        objective.RequiredHouseLevel4_0 = (element["REQUIRED_HOUSE_LEVEL_4_0"] as IntNode).intValue;
        objective.RequiredHouseLevel4_1 = (element["REQUIRED_HOUSE_LEVEL_4_1"] as IntNode).intValue;
        objective.RequiredHouseLevel4_2 = (element["REQUIRED_HOUSE_LEVEL_4_2"] as IntNode).intValue;
        objective.RequiredHouseLevel4_3 = (element["REQUIRED_HOUSE_LEVEL_4_3"] as IntNode).intValue;

        // Property and key names differ here: REQUIRED_PYRAMID fills RequiredSpecialBuilding.
        objective.RequiredSpecialBuilding = (element["REQUIRED_PYRAMID"] as IntNode).intValue;

        objective.RequiredQuarry = (element["REQUIRED_QUARRY"] as IntNode).intValue;
        objective.RequiredMarket = (element["REQUIRED_MARKET"] as IntNode).intValue;
        // REQUIRED_TEMPLE fills RequiredSmoker. RequiredPort is fixed at 0 and is not read from
        // the entry.
        objective.RequiredSmoker = (element["REQUIRED_TEMPLE"] as IntNode).intValue;
        objective.RequiredPort = 0;
        objective.RequiredCampfire = (element["REQUIRED_CAMPFIRE"] as IntNode).intValue;
        objective.RequiredMusicalHorn = (element["REQUIRED_MUSICAL_HORN"] as IntNode).intValue;
        objective.RequiredFountain = (element["REQUIRED_FOUNTAIN"] as IntNode).intValue;
        objective.RequiredGears = (element["REQUIRED_GEARS"] as IntNode).intValue;
        objective.RequiredCrystal = (element["REQUIRED_CRYSTAL"] as IntNode).intValue;
        objective.RequiredStatue = (element["REQUIRED_STATUE"] as IntNode).intValue;
        objective.RequiredMammoth = (element["REQUIRED_MAMMOTH"] as IntNode).intValue;
        objective.RequiredTriceratops = (element["REQUIRED_TRICERATOPS"] as IntNode).intValue;
        objective.RequiredBridgesRepaired = (element["REQUIRED_BRIDGE_REPAIRED"] as IntNode).intValue;
        objective.RequiredRockObstacle = (element["REQUIRED_ROCK_OBSTACLE"] as IntNode).intValue;
        objective.RequiredCarnivorousPlant = (element["REQUIRED_CARNIVOROUS_PLANT"] as IntNode).intValue;
        objective.RequiredFoodEgg = (element["REQUIRED_FOOD_EGG"] as IntNode).intValue;
        objective.RequiredFastEgg = (element["REQUIRED_FAST_EGG"] as IntNode).intValue;
        objective.RequiredSlowEgg = (element["REQUIRED_SLOW_EGG"] as IntNode).intValue;
        objective.RequiredStoneEgg = (element["REQUIRED_STONE_EGG"] as IntNode).intValue;
        objective.RequiredTreasurePlant = (element["REQUIRED_TREASURE_PLANT"] as IntNode).intValue;
        objective.RequiredHiddenTreasure = (element["REQUIRED_HIDDEN_TREASURE"] as IntNode).intValue;
        objective.RequiredSaberToothCleared = (element["REQUIRED_SABER_TOOTH_CLEARED"] as IntNode).intValue;
        objective.RequiredPortActivated = (element["REQUIRED_PORT_ACTIVATED"] as IntNode).intValue;
        objective.RequiredCrocodileCleared = (element["REQUIRED_CROCODILE_CLEARED"] as IntNode).intValue;
        objective.RequiredSaberToothFed = (element["REQUIRED_SABER_TOOTH_FED"] as IntNode).intValue;
        objective.RequiredMarketDeal = (element["REQUIRED_MARKET_DEAL"] as IntNode).intValue;
        objective.RequiredPortDeal = (element["REQUIRED_PORT_DEAL"] as IntNode).intValue;
        objective.RequiredAnyEgg = (element["REQUIRED_ANY_EGG"] as IntNode).intValue;
        objective.RequiredXGoldFromMarket = (element["REQUIRED_X_GOLD_FROM_MARKET"] as IntNode).intValue;
        objective.RequiredXGoldFromTemple = (element["REQUIRED_X_GOLD_FROM_TEMPLE"] as IntNode).intValue;
        // The objective is registered before the return, so in editor mode it reaches
        // ObjectiveManager as well as the LevelDesigner.
        ObjectiveManager.AddObjective(objective);
        return objective;
    }
}
