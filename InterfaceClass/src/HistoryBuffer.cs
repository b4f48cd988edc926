/*
 * Keeps a bounded list of submitted lines, oldest first, plus the line being typed. MovePrevious
 * and MoveNext share one position, and the index equal to the filled count stands for editText.
 * SubmitEntry files the current text as the newest entry and calls ResetState to start a fresh
 * line.
 */
using System.Text;

public class HistoryBuffer
{
	public string editText;

	private string[] entries;

	private int capacity;

	private int count;

	private string savedEntry;

	private int savedIndex;

	private int position;

	public string MovePrevious()
	{
		// This is the number of filled slots. Append never lets count pass capacity. With three
		// entries, position steps 3, 2, 1, 0 and then wraps to 3, which returns editText.
		int num = ((count < capacity) ? count : capacity);
		if (num == 0)
		{
			return editText;
		}
		if (position > 0)
		{
			position--;
		}
		else
		{
			position = num;
		}
		if (position == num)
		{
			return editText;
		}
		return entries[position];
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder(5);
		// Every slot is joined with '$', including empty unfilled ones.
		for (int i = 0; i < capacity - 1; i++)
		{
			stringBuilder.Append(entries[i]);
			stringBuilder.Append('$');
		}
		stringBuilder.Append(entries[capacity - 1]);
		return stringBuilder.ToString();
	}

	public void BeginNewEntry()
	{
		position = count;
		editText = "";
		savedIndex = -1;
		savedEntry = "";
	}

	public string MoveNext()
	{
		int num = ((count < capacity) ? count : capacity);
		if (num == 0)
		{
			return editText;
		}
		// From editText (position equals num) this wraps to 0, the oldest entry, so both
		// directions cycle through num + 1 states.
		if (position <= num - 1)
		{
			position++;
		}
		else
		{
			position = 0;
		}
		if (position == num)
		{
			return editText;
		}
		return entries[position];
	}

	private void ResetState()
	{
		position = count;
		editText = "";
		savedIndex = -1;
		savedEntry = "";
	}

	private void Append(string entry)
	{
		if (count < capacity)
		{
			entries[count++] = entry;
			return;
		}
		// When the buffer is full, entries shift left and the oldest is dropped. With capacity 3
		// holding a,b,c, appending d gives b,c,d.
		for (int i = 0; i < capacity - 1; i++)
		{
			entries[i] = entries[i + 1];
		}
		entries[capacity - 1] = entry;
	}

	public void ReplaceCurrent(string entry)
	{
		if (!(entry == ""))
		{
			if (position == count)
			{
				editText = entry;
				return;
			}
			// The original is kept so SubmitEntry can restore it and store the edited text as a
			// new entry; a further edit of the same entry keeps the first original.
			if (savedIndex != position)
			{
				savedEntry = (string)entries[position].Clone();
				savedIndex = position;
			}
			entries[position] = entry;
		}
	}

	public void SubmitEntry()
	{
		string text = editText;
		// A stored entry was edited, so its edited text is submitted and the original goes back
		// into its slot.
		if (savedIndex != -1)
		{
			text = entries[savedIndex];
			if (savedEntry != entries[savedIndex])
			{
				entries[savedIndex] = savedEntry;
			}
		}
		else if (editText == "")
		{
			ResetState();
			return;
		}
		int num = -1;
		for (int i = 0; i < capacity; i++)
		{
			if (entries[i] == text)
			{
				num = i;
				break;
			}
		}
		// A matching entry is moved to the newest place rather than stored twice.
		if (num == -1)
		{
			Append(text);
		}
		else
		{
			MoveToEnd(num);
		}
		ResetState();
	}

	public HistoryBuffer(int size)
	{
		entries = new string[size];
		for (int i = 0; i < size; i++)
		{
			entries[i] = "";
		}
		editText = "";
		savedEntry = "";
		savedIndex = -1;
		capacity = size;
		count = 0;
		position = 0;
	}

	private void MoveToEnd(int index)
	{
		string text = entries[index];
		if (count < capacity)
		{
			// With a,b,c filled and index 0, this gives b,c,a.
			for (int i = index; i < count - 1; i++)
			{
				entries[i] = entries[i + 1];
			}
			entries[count - 1] = text;
			return;
		}
		for (int j = index; j < capacity - 1; j++)
		{
			entries[j] = entries[j + 1];
		}
		entries[capacity - 1] = text;
	}
}
