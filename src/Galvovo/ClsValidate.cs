namespace Galvovo
{
    /// <summary>
    /// Checks on text typed or read by the program.
    /// </summary>
    class ClsValidate
    {
        /// <summary>
        /// True for a non-empty string of decimal digits only: "3" is a number, "" and "3a" are not.
        /// </summary>
        public static bool ValidateNumber(string str)
        {
            if (str == null || str.Length == 0)
                return false;
            foreach (char c in str)
            {
                if (c < '0' || c > '9')
                    return false;
            }
            return true;
        }
    }
}
