/*
 * Reports whether an object uses a sprite collection, and forces a build.
 */
using UnityEngine;

namespace tk2dRuntime
{
public interface ISpriteCollectionForceBuild
{
	bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
	void ForceBuild();
}
}
