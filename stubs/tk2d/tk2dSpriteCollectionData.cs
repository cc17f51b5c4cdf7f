// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: the empty type that tk2dRuntime.ISpriteCollectionForceBuild names.
public class tk2dSpriteCollectionData
{
}
