/*
 * Runs a thief hideout. It holds instance settings for skin chances, spawn frequency and gold,
 * saves them, picks a random target and skin for a thief, and dispatches a thief when enough
 * hideouts are free. The settings come from SetInstanceValues or Deserialize, and the instance
 * field accessors can read or change them by key. InitFunctionnality draws the first waiting time
 * and UpdateThiefWaitingTime draws later ones. TryToSpawnThief combines FindTarget with a count of
 * locked spawners across every hideout the BuildingManager returns.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using ResourceTable = BuildingItemInfo.ResourceTable;

public partial class Building
{
    public class ThiefSpawnerFunctionnality : Building.BaseFunctionnality
    {
        /// <summary>
        /// Holds -1 while no character has locked this spawner. TryToSpawnThief only dispatches
        /// from a spawner holding -1 and counts any other value as locked.
        /// </summary>
        int mSpawnerLockedByCharacterID = -1;

        /// <summary>
        /// Zero means no waiting time has been drawn yet, which SetInitialThiefWaitingTime checks.
        /// </summary>
        float mThiefRandomTimeInSeconds;

        int mMaximumGoldStolen;
        int mGoldPossesed;

        /// <summary>
        /// The three skin chances act as cumulative thresholds on a 0 to 100 roll in GetRandomSkin.
        /// </summary>
        int mNormalSkinChances;
        int mTreeSkinChances;
        int mCamelSkinChances;

        int mMinimumFrequencyInSeconds;
        int mMaximumFrequencyInSeconds;

        #region default_spritename_dictionary
        // THIEF_HIDEOUT1
        static Dictionary<string, int> dt = new Dictionary<string, int>()
        { //SPRITENAME - Z
            { "thief_hideout1", 28},
        };

        // THIEF_HIDEOUT2
        static Dictionary<string, int> du = new Dictionary<string, int>()
        { //SPRITENAME - Z
            { "thief_hideout2", 28},
        };
        #endregion

        public ThiefSpawnerFunctionnality(Building Owner)
            : base(Owner)
        {
        }

        public int SpawnerLockedByCharacterID
        {
            get { return mSpawnerLockedByCharacterID; }
            set { mSpawnerLockedByCharacterID = value; }
        }

        public float ThiefRandomTimeInSeconds
        {
            get { return mThiefRandomTimeInSeconds; }
            private set { mThiefRandomTimeInSeconds = value; }
        }

        public int MaximumGoldStolen
        {
            get { return mMaximumGoldStolen; }
            private set { mMaximumGoldStolen = value; }
        }

        public int GoldPossesed
        {
            get { return mGoldPossesed; }
            private set { mGoldPossesed = value; }
        }

        public int NormalSkinChances
        {
            get { return mNormalSkinChances; }
            private set { mNormalSkinChances = value; }
        }

        public int TreeSkinChances
        {
            get { return mTreeSkinChances; }
            private set { mTreeSkinChances = value; }
        }

        public int CamelSkinChances
        {
            get { return mCamelSkinChances; }
            private set { mCamelSkinChances = value; }
        }

        public int MinimumFrequencyInSeconds
        {
            get { return mMinimumFrequencyInSeconds; }
            private set { mMinimumFrequencyInSeconds = value; }
        }

        public int MaximumFrequencyInSeconds
        {
            get { return mMaximumFrequencyInSeconds; }
            private set { mMaximumFrequencyInSeconds = value; }
        }

        public override string Serialize()
        {
            // Nine values joined by '$' in a fixed order. Deserialize reads them back by position,
            // so the order in both methods must match.
            System.Text.StringBuilder sb = new System.Text.StringBuilder (256);
            sb.Append(mThiefRandomTimeInSeconds.ToString());
            sb.Append('$');
            sb.Append(mMaximumGoldStolen.ToString());
            sb.Append('$');
            sb.Append(mGoldPossesed.ToString());
            sb.Append('$');
            sb.Append(mNormalSkinChances.ToString());
            sb.Append('$');
            sb.Append(mTreeSkinChances.ToString());
            sb.Append('$');
            sb.Append(mCamelSkinChances.ToString());
            sb.Append('$');
            sb.Append(mMinimumFrequencyInSeconds.ToString());
            sb.Append('$');
            sb.Append(mMaximumFrequencyInSeconds.ToString());
            sb.Append('$');
            sb.Append(mSpawnerLockedByCharacterID.ToString());

            return sb.ToString();
        }

        public override void Deserialize(string s)
        {
            // Expects all nine parts. The spawn lock is restored too, so a spawner saved while
            // locked stays locked after loading.
            string[] split = s.Split('$');

            mThiefRandomTimeInSeconds = (float)TypeConverter.ConvertType(split[0], typeof(float));
            mMaximumGoldStolen = (int)TypeConverter.ConvertType(split[1], typeof(int));
            mGoldPossesed = (int)TypeConverter.ConvertType(split[2], typeof(int));
            mNormalSkinChances = (int)TypeConverter.ConvertType(split[3], typeof(int));
            mTreeSkinChances = (int)TypeConverter.ConvertType(split[4], typeof(int));
            mCamelSkinChances = (int)TypeConverter.ConvertType(split[5], typeof(int));
            mMinimumFrequencyInSeconds = (int)TypeConverter.ConvertType(split[6], typeof(int));
            mMaximumFrequencyInSeconds = (int)TypeConverter.ConvertType(split[7], typeof(int));
            mSpawnerLockedByCharacterID = (int)TypeConverter.ConvertType(split[8], typeof(int));
        }

        public override void SetInstanceValues(Dictionary<string, Node> Element)
        {
            // A null element leaves every field as it was. Otherwise each of the seven keys must
            // be present, since the dictionary indexer throws for a missing key, and each node
            // must be an IntNode. The waiting time and the lock are not touched.
            if (Element != null)
            {
                mMaximumGoldStolen = ((IntNode)Element["INSTANCE_MAXIMUM_GOLD_STOLEN"]).intValue;
                mGoldPossesed = ((IntNode)Element["INSTANCE_GOLD_POSSESED"]).intValue;
                mNormalSkinChances = ((IntNode)Element["INSTANCE_NORMAL_SKIN_CHANCES"]).intValue;
                mTreeSkinChances = ((IntNode)Element["INSTANCE_TREE_SKIN_CHANCES"]).intValue;
                mCamelSkinChances = ((IntNode)Element["INSTANCE_CAMEL_SKIN_CHANCES"]).intValue;
                mMinimumFrequencyInSeconds = ((IntNode)Element["INSTANCE_MINIMUM_FREQUENCY_IN_SECONDS"]).intValue;
                mMaximumFrequencyInSeconds = ((IntNode)Element["INSTANCE_MAXIMUM_FREQUENCY_IN_SECONDS"]).intValue;
            }
        }

        public override int GetIntInstanceField(string FieldName)
        {
            // Uses the same seven keys as SetInstanceValues; an unknown name logs a warning and
            // returns 0.
            switch (FieldName)
            {
                case "INSTANCE_MAXIMUM_GOLD_STOLEN":
                    return mMaximumGoldStolen;

                case "INSTANCE_GOLD_POSSESED":
                    return mGoldPossesed;

                case "INSTANCE_NORMAL_SKIN_CHANCES":
                    return mNormalSkinChances;

                case "INSTANCE_TREE_SKIN_CHANCES":
                    return mTreeSkinChances;

                case "INSTANCE_CAMEL_SKIN_CHANCES":
                    return mCamelSkinChances;

                case "INSTANCE_MINIMUM_FREQUENCY_IN_SECONDS":
                    return mMinimumFrequencyInSeconds;

                case "INSTANCE_MAXIMUM_FREQUENCY_IN_SECONDS":
                    return mMaximumFrequencyInSeconds;

                default:
                    Debug.LogWarning("FieldName unrecongnized in GetIntInstanceField() [ThiefSpawnerFunctionnality]! FieldName: " + FieldName);
                    return 0;
            }
        }

        public override void SetIntInstanceField(string FieldName, int Value)
        {
            // An unknown name logs a warning and changes nothing.
            switch (FieldName)
            {
                case "INSTANCE_MAXIMUM_GOLD_STOLEN":
                    mMaximumGoldStolen = Value;
                    break;

                case "INSTANCE_GOLD_POSSESED":
                    mGoldPossesed = Value;
                    break;

                case "INSTANCE_NORMAL_SKIN_CHANCES":
                    mNormalSkinChances = Value;
                    break;

                case "INSTANCE_TREE_SKIN_CHANCES":
                    mTreeSkinChances = Value;
                    break;

                case "INSTANCE_CAMEL_SKIN_CHANCES":
                    mCamelSkinChances = Value;
                    break;

                case "INSTANCE_MINIMUM_FREQUENCY_IN_SECONDS":
                    mMinimumFrequencyInSeconds = Value;
                    break;

                case "INSTANCE_MAXIMUM_FREQUENCY_IN_SECONDS":
                    mMaximumFrequencyInSeconds = Value;
                    break;

                default:
                    Debug.LogWarning("FieldName unrecongnized in SetIntInstanceField() [ThiefSpawnerFunctionnality]! FieldName: " + FieldName);
                    break;
            }
        }

        public override void InitFunctionnality()
        {
            // Relies on mMinimumFrequencyInSeconds already holding its instance value, since the
            // first wait is drawn below it.
            SetInitialThiefWaitingTime();
        }

        public ThiefBuildingInfo.ThiefSkin GetRandomSkin()
        {
            // first we check if we need to have a special skin
            int randomInt = UnityEngine.Random.Range(0, 100 + 1);
            if (randomInt <= mNormalSkinChances)
            {
                // we have a normal skin
                return ThiefBuildingInfo.ThiefSkin.Normal;
            }
            else if (randomInt <= (mNormalSkinChances + mTreeSkinChances))
            {
                return ThiefBuildingInfo.ThiefSkin.Tree;
            }
            return ThiefBuildingInfo.ThiefSkin.Camel;
        }

        public float UpdateThiefWaitingTime()
        {
            // Integer Range excludes the maximum: with minimum 30 and maximum 60, the wait is a
            // whole number from 30 to 59 seconds.
            mThiefRandomTimeInSeconds = UnityEngine.Random.Range(mMinimumFrequencyInSeconds, mMaximumFrequencyInSeconds);
            return mThiefRandomTimeInSeconds;
        }

        public float SetInitialThiefWaitingTime()
        {
            // Only draws when no wait is set, so a value restored by Deserialize is kept. The
            // first wait runs from 5 up to one less than the minimum frequency, for example 5 to
            // 29 with a minimum of 30.
            if (mThiefRandomTimeInSeconds == 0)
            {
                mThiefRandomTimeInSeconds = UnityEngine.Random.Range(5, mMinimumFrequencyInSeconds);
            }
            return mThiefRandomTimeInSeconds;
        }

        public override Sprite GetBuildingInfoDefaultSprite(BuildingInfo Info)
        {
            Sprite tSprite = null;
            // The urn hideout gets the first hideout sprite, and every other type gets the second.
            if (Info.buildingTypeID == BuildingTypeID.Thief_Hideout_Urn)
            {
                tSprite = SpriteSet.InstanciateAnimatedSprite("thief_hideout1", false);
            }
            else
            {
                tSprite = SpriteSet.InstanciateAnimatedSprite("thief_hideout2", false);
            }
            return tSprite;
        }


        public int FindTarget()
        { 
            // Candidates are the big cavern plus every smoker building that is neither being
            // destroyed nor under construction. After shuffling, the first candidate's unique ID
            // is returned, so the cavern is always in the draw.
            List<Building> lListBuilding = new List<Building>();
            
            lListBuilding.Add(BuildingManager.GetBigCavern());
            foreach(Building lBuilding in BuildingManager.Instance().GetBuildingsOfType("smoker", true))
            {
                if (lBuilding.CurrentState.BuildingStateID != Building.BuildingStateID.Destroy_Default &&
                lBuilding.CurrentState.BuildingStateID != Building.BuildingStateID.Construction_Default)
                    lListBuilding.Add(lBuilding);
            }

            Shuffle(ref lListBuilding);
            
            return lListBuilding[0].GetUniqueID();
            
        }

        private static void Shuffle(ref List<Building> buildings)
        {          
            // Swaps each position with a random position anywhere in the list, reordering it in
            // place.
            for (int n = 0; n < buildings.Count; n++)
            {
                int k = UnityEngine.Random.Range(0, buildings.Count);
                Building value = buildings[n];
                buildings[n] = buildings[k];
                buildings[k] = value;
            }
        }  

        public override void UpdateFunctionnality()
        {
            base.UpdateFunctionnality();

            // With cheats enabled, pressing 8 on the top row or the keypad tries to spawn a thief
            // from a random hideout.
            if (ConfigSwitcher.IsCheatEnabled == true)
            {
                if (Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8))
                {
                    SpawnThiefCheat();
                }
            }
            mOwner.mCurrentSprite.SetZ(-710);
        }


        public void SpawnThiefCheat()
        {
            // The hideout is picked at random from all hideouts rather than being this one. Its
            // own TryToSpawnThief still applies the lock check and the half-of-hideouts limit.
            List<Building> lListBuilding = BuildingManager.Instance().GetThiefHideouts(true);
            Building lRandomBuilding = lListBuilding[UnityEngine.Random.Range(0, lListBuilding.Count)];

            ThiefSpawnerFunctionnality lFunction = null;

            if (Building.BaseFunctionnality.GetThisFunctionnality<ThiefSpawnerFunctionnality>(lRandomBuilding.BuildingFunctionnality, out lFunction))
            {
                lFunction.TryToSpawnThief();
            }

        }

        public bool TryToSpawnThief()
        {
            if (mSpawnerLockedByCharacterID == -1)
            {
                int lHideoutId = mOwner.mUniqueID;
                int lTargetId = FindTarget();

                // A negative target ID stops the spawn before any hideout is counted.
                if (lTargetId < 0)
                {
                    return false;
                }

                List<Building> lListThiefHideOutBuilding = BuildingManager.Instance().GetThiefHideouts(true);

                int lHideoutCount = lListThiefHideOutBuilding.Count;
                int lSpawnerLockedCounter = 0;
                int lMidHideoutCount = 0;

                foreach (Building lSpawner in lListThiefHideOutBuilding)
                {
                    ThiefSpawnerFunctionnality lStealingSpawner = null;
                    if (Building.BaseFunctionnality.GetThisFunctionnality<ThiefSpawnerFunctionnality>(lSpawner.BuildingFunctionnality, out lStealingSpawner))
                    {
                        if (lStealingSpawner.SpawnerLockedByCharacterID != -1)
                            lSpawnerLockedCounter++;
                    }
                }
                // After this dispatch, at most half the hideouts may be locked, rounded down but
                // never below one. With 5 hideouts the limit is 2, so a thief goes out when 0 or 1
                // are locked. With a single hideout, a thief goes out only when none is locked.
                lMidHideoutCount = Mathf.Max(lHideoutCount / 2, 1);

                if (lSpawnerLockedCounter + 1 <= lMidHideoutCount)
                {
                    // One thief is dispatched from this hideout to the target with a steal action;
                    // this method does not set the spawner lock itself.
                    CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Thief, new ThiefCharacter.CharacterAction_Thief_Steal(), 1, lHideoutId, lTargetId);
                    return true;
                }
            }

            return false;
        }
    }
}
