namespace solvoLix.Definition.Type
{
	// 타일 좌표 (== 는 값 비교)
	public class Point2D
	{
		public int x;
		public int y;

		public Point2D(int _x, int _y)
		{
			x = _x;
			y = _y;
		}

		public static bool operator ==(Point2D _left, Point2D _right)
		{
			return ReferenceEquals(_left, _right) || (!ReferenceEquals(_left, null) && !ReferenceEquals(_right, null) && _left.x == _right.x && _left.y == _right.y);
		}

		public static bool operator !=(Point2D _left, Point2D _right)
		{
			return !(_left == _right);
		}

		public override bool Equals(object _other)
		{
			return this == _other as Point2D;
		}

		public override int GetHashCode()
		{
			return x * 100 + y;
		}
	}
}
