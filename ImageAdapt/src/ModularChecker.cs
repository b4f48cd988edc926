/*
 * Raises value to Exponent modulo Modulus with BigInteger and compares the residue with expected.
 * Both fields must hold numeric strings before each call.
 */
using System;
using System.Numerics;

namespace ImageAdapt
{
	public class ModularChecker
	{
		public bool IsResidueMatch(int expected, int value)
		{
			System.Numerics.BigInteger modulus = System.Numerics.BigInteger.Parse(Modulus);
			int exponent = System.Int32.Parse(Exponent);
			System.Numerics.BigInteger baseValue = BigInteger.Parse(value.ToString());
			System.Numerics.BigInteger power = BigInteger.Pow(baseValue, exponent);
			System.Numerics.BigInteger quotient = power / (modulus);
			// Power minus quotient times modulus is the remainder: with 3, exponent 2 and modulus
			// 7 this is 9 - 1*7 = 2.
			if (System.Int32.Parse((power - quotient * modulus).ToString()) == expected) return true; else return false;
		}
		public string Modulus;
		public string Exponent;
	}
}
