public enum ChallangeKey
{
}
