using System;
using System.IO;
using System.Windows.Forms;

namespace SquawkBox
{
	/// <summary>
	/// Table of squawk code descriptions indexed directly by code value, filled from
	/// squawk_codes.txt next to the executable.
	/// </summary>
	public class SquawkCodes
	{
		private SquawkCodeDef [] squawkCodes = new SquawkCodeDef[10000];

		public SquawkCodes()
		{
			// Create SquawkCode objects.

			int i;
			// Every slot gets an entry up front, so CodeDescription returns that entry's
			// description for any code 0 to 9999 even if the file is missing or partly bad.
			for(i = 0; i < 10000; i++)
				squawkCodes[i] = new SquawkCodeDef();

			bool Found;
			int LineCount = 1;
			Found = false;
			StreamReader Reader = null;

			String codeList = Path.GetDirectoryName(Application.ExecutablePath) + "\\squawk_codes.txt";

			// Check for existence of the file
			if(!File.Exists(codeList))
			{
				MessageBox.Show("Can't find file '" + codeList + "'");
				return;
			}

			Reader = new StreamReader(codeList);

			if(!Reader.EndOfStream)
				Found = true;

			while(Found)
			{
				String InputLine = Reader.ReadLine();
				
				// The flag is checked after reading, so the last line is still processed before
				// the loop ends.
				if(!Reader.EndOfStream)
					Found = true;
				else
					Found = false;
				
				// Ignore blank and comment lines.
				if(InputLine.Length <= 0)
				{
					LineCount++;
					continue;
				}

				// Any line not starting with a digit is treated as a comment.
				if(!Char.IsNumber(InputLine[0]))
				{
					LineCount++;
					continue; // Ignore comment lines
				}

				if(InputLine.IndexOf("|") >= 0
					| InputLine.IndexOf("~") >= 0)
				{
					string msg = "On line " + LineCount + ", the characters '|' and '~' may not be used, line ignored";
					MessageBox.Show(msg);
					LineCount++;
					continue;
				}

				// It appears to start with a 4 digit code followed by a minus sign
				// Possibly with spaces. We'll be tolerant of what we accept here.
				string CodeText;
				ushort First = 0;
				int FirstEnd = 0;
				try
				{
					CodeText = InputLine.Substring(0, 4);
					First = Convert.ToUInt16(CodeText);
					FirstEnd = 4;
				}
				catch
				{
					string msg = "Bad squawk code format on line " + LineCount + ", line ignored";
					MessageBox.Show(msg);
					LineCount++;
					continue;
				}

				ushort Second = First;
				int SecondStart = 4;
				
				// Skip to the start of the second code, if we can find one.
				while(SecondStart < InputLine.Length
					&& (InputLine[SecondStart] != '-' || Char.IsWhiteSpace(InputLine[SecondStart]))
					&& !Char.IsLetterOrDigit(InputLine[SecondStart]))
				{
					SecondStart++;
				}

				if(SecondStart < InputLine.Length && InputLine[SecondStart] == '-')
				{
					// Skip the dash and any spaces to the first character of a potential return
					// code; a description's own digits further on are not a range end.
					while(SecondStart < InputLine.Length
						&& (InputLine[SecondStart] == '-' || Char.IsWhiteSpace(InputLine[SecondStart])))
					{
						SecondStart++;
					}

					if(SecondStart < InputLine.Length && Char.IsNumber(InputLine[SecondStart]))
					{
						// A range end needs four characters after the dash, as in "7500-7577";
						// fewer rejects the line.
						try
						{
							CodeText = InputLine.Substring(SecondStart, 4);
							Second = Convert.ToUInt16(CodeText);
							FirstEnd = SecondStart + 4;
						}
						catch
						{
							string msg = "Bad squawk code on line " + LineCount + ", line ignored";
							MessageBox.Show(msg);
							LineCount++;
							continue;
						}
					}
				}

				while(FirstEnd < InputLine.Length
					&& (InputLine[FirstEnd] == '.' || Char.IsWhiteSpace(InputLine[FirstEnd])))
				{
					FirstEnd++;
				}

				string description = String.Empty;
				
				if(FirstEnd < InputLine.Length)
					description = InputLine.Substring(FirstEnd);

				description = description.Trim();

				int offset;

				// Fills every code from First to Second with the same text; a reversed range
				// writes nothing, and a later line overwrites an earlier one.
				for(offset = First; offset <= Second; offset++)
					squawkCodes[offset].Description = description;


				LineCount++;
			} // Reading from the file


			if(Reader != null)
				Reader.Close();

		} // Constructor


		public String CodeDescription(ushort code)
		{
			return squawkCodes[code].Description;
		}
	} // Class SquawkCodes


} // Namespace
