/*
 * Converts optional numeric text to decimal or long, returning zero for null or an empty string
 * and otherwise calling Convert, which throws on text that is not a number.
 */
using System;
namespace Calleria.ServicePack{
	public static class Converted{
		public static decimal convertStringToDecimal(string value){
			if(value != null){
				if(!value.Equals("")){
					return Convert.ToDecimal(value);
				}
				else{
					return 0;
				}
			}
			else{
				return 0;
			}
		}
		
		public static long convertStringToLong(string value){
			if(value != null){
				if(!value.Equals("")){
					return Convert.ToInt64(value);
				}
				else{
					return 0;
				}
			}
			else{
				return 0;
			}
		}
	}
}
