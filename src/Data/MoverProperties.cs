public enum MoverProperties
{
	Spin_Changer_CW = 6020
}
