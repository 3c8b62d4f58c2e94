/*
 * A complex number held as real and imaginary doubles. The operators always return new instances,
 * and a double converts implicitly to a number with zero imaginary part. Angles are in degrees,
 * and SetPolar is the one member that changes an existing instance.
 */
using System;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	public class Complex
	{
		private double m_dReal = 0;
		private double m_dImag = 0;
		public  double Modulus
		{
			get { return System.Math.Sqrt (m_dReal * m_dReal + m_dImag * m_dImag); }
		}
		public  double Argument
		{
			get 
			{
				double dArgument = 0;
				if (Modulus != 0)
				{
					// Asin only yields −90..90, so a negative real part is folded into the other
					// half-plane, giving (−180, 180]. For −1+1i: 45 becomes 180−45 = 135. For
					// −1−1i: −45 becomes −180+45 = −135. Zero gives 0.
					dArgument = System.Math.Asin (m_dImag / Modulus)  * 180.0 / System.Math.PI;
					if (m_dReal < 0)
					{
						if (m_dImag < 0)
							dArgument = -180 - dArgument;
						else
							dArgument = 180 - dArgument;
					}
				}
				return dArgument;
			}
		}
		public  double Real
		{
			get { return m_dReal; }
		}
		public  double Imag
		{
			get { return m_dImag; }
		}
		public Complex()
		{ 
		}
		public Complex(double p_dReal,double p_dImag)
		{
			m_dReal = p_dReal;
			m_dImag = p_dImag;
		}
		public Complex(double p_dReal)
		{
			m_dReal = p_dReal;
			m_dImag = 0;
		}
		public static Complex operator+(Complex p_leftOperand,Complex p_rightOperand) 
		{
			return new Complex (p_leftOperand.m_dReal + p_rightOperand.m_dReal,p_leftOperand.m_dImag + p_rightOperand.m_dImag); 
		}
		public static Complex operator-(Complex p_leftOperand,Complex p_rightOperand) 
		{	
			return new Complex (p_leftOperand.m_dReal - p_rightOperand.m_dReal,p_leftOperand.m_dImag - p_rightOperand.m_dImag); 
		}
		public static Complex operator*(Complex p_leftOperand,Complex p_rightOperand) 
		{
			return new Complex (p_leftOperand.m_dReal * p_rightOperand.m_dReal - p_leftOperand.m_dImag * p_rightOperand.m_dImag
				,p_leftOperand.m_dReal * p_rightOperand.m_dImag + p_rightOperand.m_dReal * p_leftOperand.m_dImag);
		}
		public static Complex operator/(Complex p_leftOperand,Complex p_rightOperand) 
		{
			// Divides by multiplying with the conjugate. For (1+2i)/(3+4i) the divisor is 25, real
			// = (3+8)/25 = 0.44 and imag = (6−4)/25 = 0.08. A zero divisor gives Infinity or NaN,
			// not an exception.
			double divisor = System.Math.Pow (p_rightOperand.m_dReal,2) + System.Math.Pow (p_rightOperand.m_dImag,2);
			double real = (p_leftOperand.m_dReal * p_rightOperand.m_dReal + p_leftOperand.m_dImag * p_rightOperand.m_dImag) / divisor;
			double imag = (p_rightOperand.m_dReal * p_leftOperand.m_dImag - p_leftOperand.m_dReal * p_rightOperand.m_dImag) / divisor;
			return new Complex (real, imag);
		}
		public static implicit operator Complex(double p_dreal) 
		{	
			return new Complex (p_dreal); 
		}
		public  double Abs(Complex p_cNumber)
		{	
			return System.Math.Sqrt (m_dReal * m_dReal + m_dImag * m_dImag);
		}
		public  double Arg(Complex p_cNumber)
		{
			// Unlike Argument, the range here is [0, 360). For 1−1i, −45 becomes 315; for −1−1i,
			// 180+45 = 225.
			double dArgument = System.Math.Asin (m_dImag / Abs (p_cNumber))  * 180.0 / System.Math.PI;
			if (m_dReal < 0)
				dArgument = 180 - dArgument;
			else if (m_dImag < 0)
				dArgument = 360 + dArgument;
			return dArgument;
		}
		public  void SetPolar(double p_dModulus,double p_dArgument)
		{
			// Converts degrees to radians first. SetPolar(2, 90) gives real ≈ 1.2e-16, not exactly
			// 0, and imag 2.
			double dArgument = p_dArgument * System.Math.PI / 180;
			m_dReal = p_dModulus * System.Math.Cos (dArgument); 
			m_dImag = p_dModulus * System.Math.Sin (dArgument);
		}
	};
}
