public enum ChallangeSceneIndex
{
}
