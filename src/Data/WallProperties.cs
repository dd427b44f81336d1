public enum WallProperties
{
	Default_Wall = 6000, Light_Wall, Nebula_Wall, Quasar_Wall, Switch_Door = 6013, Switch_Door_2_Player, Switch_Door_3_Player, Switch_Door_4_Player
}
