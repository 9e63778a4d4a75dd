/*
 * Orders sprites by ascending draw layer, and within one layer by descending Z, so greater Z sorts
 * first; equal layer and Z compare as equal.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteDrawLayerComparer : IComparer<Sprite>
{
	int IComparer<Sprite>.Compare(Sprite s1, Sprite s2)
	{
		if (s1.drawLayer > s2.drawLayer)
        {
            return 1;
        }
        else if (s1.drawLayer < s2.drawLayer)
        {
            return -1;
        }
        else if (s1.GetZ() < s2.GetZ())
        {
            return 1;
        }
        else if (s1.GetZ() > s2.GetZ())
        {
            return -1;
        }

        return 0;
	}
}
