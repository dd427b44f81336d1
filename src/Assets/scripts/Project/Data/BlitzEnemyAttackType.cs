public enum BlitzEnemyAttackType
{
}
