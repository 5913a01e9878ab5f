using System.Windows.Forms;

namespace SquawkBox
{
    /// <summary>
    /// Checks a password against a fixed set of forbidden characters and reports the first one
    /// found.
    /// </summary>
    public class ValidatePasswords
    {
        public bool Validate(string password, out char illegalChar)
        {
            bool retVal = true;
            
            char tempChar;
            // A zero char means no forbidden character was found, so any non-zero result fails
            // validation.
            if ((tempChar=HasIllegalCharacters(password)) != 0)
            {
                retVal = false;
            }
            // On success illegalChar is (char)0, so callers must test the return value rather than
            // the out character.
            illegalChar = tempChar; 
            return retVal;
        }
        
        /// <summary>
        /// Determine if any of the characters in an array of chars are found in a second string
        /// </summary>
        /// <param name="filename">Filename to test for illegal characters</param>
        /// <returns>The first illegal character encountered, otherwise 0</returns>
        private char HasIllegalCharacters(string filename)
        {
            // Includes path, wildcard and shell characters plus tab and hyphen; the scan returns
            // at the first match in input order, so "a-b:c" reports '-'.
            string illegalChars = "/\\:*?\"<>|#\t{}%~&-";
            for (int index=0;index < filename.Length;index++)
            {
                for (int index1 = 0; index1 < illegalChars.Length; index1++)
                {
                    if (filename[index] == illegalChars[index1])
                    return illegalChars[index1];
                }
            }  

            return (char)0;
        }
    }
}
