/// <summary>
/// Natural cubic spline y(x) through n points with x ascending: second derivative zero at both
/// ends. BuildSpline solves for the coefficients (tridiagonal sweep); Func evaluates the spline,
/// continuing the end pieces outside the points.
/// </summary>
public class CubicSpline
{
	private struct Piece
	{
		public double a, b, c, d, x;
	}

	private Piece[] pieces;

	/// <summary>
	/// Builds the spline through (x[i], y[i]) for i below n. Needs n of at least 2 and strictly
	/// ascending x; two equal x values throw.
	/// </summary>
	public void BuildSpline(double[] x, double[] y, int n)
	{
		if (n < 2)
		{
			throw new System.ArgumentException("A spline needs at least two points", "n");
		}
		for (int i = 1; i < n; i++)
		{
			if (x[i] <= x[i - 1])
			{
				throw new System.ArgumentException("Spline points must have ascending x", "x");
			}
		}

		pieces = new Piece[n];
		for (int i = 0; i < n; i++)
		{
			pieces[i].x = x[i];
			pieces[i].a = y[i];
		}
		pieces[0].c = pieces[n - 1].c = 0.0;

		// Forward sweep over the equations for the inner second derivatives c[1..n-2].
		double[] alpha = new double[n - 1];
		double[] beta = new double[n - 1];
		alpha[0] = beta[0] = 0.0;
		for (int i = 1; i < n - 1; i++)
		{
			double hi = x[i] - x[i - 1];
			double hi1 = x[i + 1] - x[i];
			double A = hi;
			double C = 2.0 * (hi + hi1);
			double B = hi1;
			double F = 6.0 * ((y[i + 1] - y[i]) / hi1 - (y[i] - y[i - 1]) / hi);
			double z = A * alpha[i - 1] + C;
			alpha[i] = -B / z;
			beta[i] = (F - A * beta[i - 1]) / z;
		}

		// Back substitution.
		for (int i = n - 2; i > 0; i--)
		{
			pieces[i].c = alpha[i] * pieces[i + 1].c + beta[i];
		}

		// Each piece i covers [x[i-1], x[i]] and is written around its right end x[i].
		for (int i = n - 1; i > 0; i--)
		{
			double hi = x[i] - x[i - 1];
			pieces[i].d = (pieces[i].c - pieces[i - 1].c) / hi;
			pieces[i].b = hi * (2.0 * pieces[i].c + pieces[i - 1].c) / 6.0 + (y[i] - y[i - 1]) / hi;
		}
	}

	/// <summary>
	/// The spline's value at x; before BuildSpline it is 0.
	/// </summary>
	public double Func(double x)
	{
		if (pieces == null)
		{
			return 0.0;
		}

		int n = pieces.Length;
		Piece s;
		if (x <= pieces[0].x)
		{
			s = pieces[1];
		}
		else if (x >= pieces[n - 1].x)
		{
			s = pieces[n - 1];
		}
		else
		{
			// Binary search for the piece whose interval holds x.
			int i = 0;
			int j = n - 1;
			while (i + 1 < j)
			{
				int k = i + (j - i) / 2;
				if (x <= pieces[k].x)
				{
					j = k;
				}
				else
				{
					i = k;
				}
			}
			s = pieces[j];
		}

		double dx = x - s.x;
		return s.a + (s.b + (s.c / 2.0 + s.d * dx / 6.0) * dx) * dx;
	}
}
