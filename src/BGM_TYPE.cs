public enum BGM_TYPE
{
    Title,
    City,
    Character,
}
