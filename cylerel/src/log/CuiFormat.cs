/*
 * Rebuilds a log message word by word, dropping empty words and starting a new line before a word
 * that would push the line past 80 characters.
 */
using System;
namespace cylerel.log
{
	/// <summary>
	/// Log格式化,按单词拼接消息,每行最多80个字符
	/// </summary>
	public class CuiFormat : ILogFormat
	{
		private const int cMaxLengthPerRow =  80;
		public string Format(LogItem log)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			string[] msgs = log.Message.Split(new char[]{' '});
			int currentLen = 0;
			for (int i = 0;i < msgs.Length;i ++)
			{
				msgs[i] = msgs[i].Trim();
				if (msgs[i].Length == 0)
				{
					continue;
				}
				// Each word counts with its trailing space: at length 78 a 5-letter word gives 83,
				// so a newline comes first; a word over 80 characters never causes a break itself.
				if ((currentLen + msgs[i].Length > cMaxLengthPerRow) && (msgs[i].Length <= cMaxLengthPerRow))
				{
					sb.Append('\n');
					currentLen = 0;
				}
				sb.Append(msgs[i] + " ");
				currentLen += msgs[i].Length + 1;
			}
			return sb.ToString();

		}


	}

}
