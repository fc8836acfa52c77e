/// <summary>
/// Lists categories with explicit values that do not rise in declaration order; Max equals the
/// highest value plus one.
/// </summary>
public enum Category
{
	normal = 102257,
	character = 102259,
	investigate = 102258,
	hunt = 102260,
	skill = 102264,
	collect = 102263,
	social = 102265,
	quest = 102262,
	pvp = 102273,
	stage = 102275,
	dungeon = 102276,
	corpsbattle = 102278,
	eventcategory = 102327,
	Max = 102328
}
