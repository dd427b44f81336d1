// Stand-in for spine-unity's SkeletonDataAsset: a skeleton's data asset (holds nothing).
public class SkeletonDataAsset : UnityEngine.Object
{
}
