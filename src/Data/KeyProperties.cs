public enum KeyProperties
{
	Red_Key = 6004, RedKey_Yellow_Door = 6008, RedKey_Green_Door, RedKey_Blue_Door
}
