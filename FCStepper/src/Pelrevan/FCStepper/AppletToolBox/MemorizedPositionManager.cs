using System;
using System.Collections.Generic;
using System.Globalization;
using Pelrevan.FCStepper.AppletFormInterface;

namespace Pelrevan.FCStepper.AppletToolBox
{
    public class MemorizedPositionManager
    {
        private const string STR_FORMAT_DOUBLE = "F4";
        private const int DEFAULT_MAX_MEMORIZE_POSITION = 5;
        private const int DEFAULT_MAX_AXES = 2;

        public class MemorizePosition
        {
            public string Name;
            public Dictionary<int, double> Positions;
            private string pointStr = string.Empty;
            private int maxAxes = DEFAULT_MAX_AXES;
            public MemorizePosition(int nbAxes) { maxAxes = nbAxes; }
            public string PointStr
            {
                get
                {
                    // The text is built only once and then cached. A later change to Positions
                    // does not show up in it. With two axes it reads, for example, "1.2500 -
                    // 3.0000".
                    if (string.IsNullOrEmpty(pointStr))
                    {
                        string[] pts = new string[maxAxes];
                        foreach (int axe in Positions.Keys)
                        {
                            if (axe < maxAxes)
                                pts[axe] = Positions[axe].ToString(STR_FORMAT_DOUBLE); 
                        }
                        pointStr = string.Format("{0}", string.Join(" - ", pts)); 
                    }
                    return pointStr;

                }
            }
            public override string ToString()
            {
                return Name;
            }
        }
        private List<MemorizePosition> memorizePositions = new List<MemorizePosition>();
        private int currentMemorizePositionsIndex = 0;
        private int maxMemorizePosition = DEFAULT_MAX_MEMORIZE_POSITION;
        private int maxAxes = DEFAULT_MAX_AXES;

        public MemorizedPositionManager(int nbAxes)
        {
            maxAxes = nbAxes;
            m_Device = new IMoveableDeviceInterface[maxAxes];
        }


        //Handlers Renamed, Deleted, Reseted, Inserted and Changed
        // are used When an item is renamed, deleted, added, etc.
        public delegate void RenamedHandler(int index, string name);
        public event RenamedHandler Renamed;

        public delegate void InsertedHandler(int index, MemorizePosition newMemorizePosition);
        public event InsertedHandler Inserted;

        public delegate void DeletedHandler(int index);
        public event DeletedHandler Deleted;

        public delegate void ChangedHandler();
        public event ChangedHandler Reseted;

        public event ChangedHandler Changed;

        public string ConfigurationString
        {
            get
            {
                string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                // Each entry takes maxAxes + 1 slots, the name followed by each axis value. The
                // values are written with F6 in the current culture, and names must not contain
                // ';', because the setter splits on it.
                string[] pts = new string[memorizePositions.Count * (maxAxes + 1)];
                double pos;
                for (int i = 0; i < memorizePositions.Count; ++i)
                {
                    pts[i * (maxAxes + 1)] = memorizePositions[i].Name;
                    for (int j = 1; j < (maxAxes + 1); ++j)
                    {
                        if (memorizePositions[i].Positions.ContainsKey(j - 1))
                        {
                            pos = memorizePositions[i].Positions[j - 1];
                            pts[i * (maxAxes + 1) + j] = pos.ToString("F6",
                                NumberFormatInfo.CurrentInfo);
                        }
                    }
                }
                return string.Join(";", pts);
            }
            set
            {
                // Reseted is raised before parsing, so listeners should clear their views even if
                // the text turns out not to be valid.
                memorizePositions.Clear();
                if (Reseted != null)
                    Reseted();
                currentMemorizePositionsIndex = 0;
                string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                double pos;
                string[] arr = value.Split(new char[] { ';' });
                // The text must split into whole groups of a name followed by one value per axis.
                // Otherwise the list stays empty, because it was already cleared and Reseted has
                // already been raised. An empty string splits into one element, so it also loads
                // nothing.
                if ((arr.Length > 0) && (arr.Length % (maxAxes + 1) == 0))
                {
                    // Groups are read from the last one back to the first and each is inserted at
                    // index 0, so the final list keeps the order of the string. With two axes,
                    // "A;1;2;B;3;4" is read as B first, then A, giving A, B.
                    for (int i = arr.Length - (1 + maxAxes); i > -1; i -= 1 +maxAxes)
                    {
                        MemorizePosition newMemorizePosition = new MemorizePosition(maxAxes);
                        newMemorizePosition.Name = arr[i];
                        newMemorizePosition.Positions = new Dictionary<int, double>();
                        for (int j = 1; j < maxAxes + 1; ++j)
                        {
                            if (arr[i + j].Contains(decimalSeparator))
                                pos = Convert.ToDouble(arr[i + j],
                                    CultureInfo.CurrentCulture.NumberFormat);
                            else
                                pos = Convert.ToDouble(arr[i + j],
                                    CultureInfo.InvariantCulture.NumberFormat);
                            newMemorizePosition.Positions.Add(j - 1, pos);
                        }
                        memorizePositions.Insert(0, newMemorizePosition);
                        // After a load the counter equals the number of entries, so the next
                        // AddPosition name continues from there. The load does not apply the
                        // MaxMemorizePosition limit.
                        currentMemorizePositionsIndex++;
                        if (Inserted != null)
                            Inserted(0, newMemorizePosition);
                    }
                }
            }
        }
        public int MaxMemorizePosition
        {
            get
            {
                return maxMemorizePosition;
            }
            set
            {
                maxMemorizePosition = value;
            }
        }
        public int CurrentMemorizePositionsIndex
        {
            get
            {
                return currentMemorizePositionsIndex;
            }
        }



        private IMoveableDeviceInterface[] m_Device;
        public void initializeInterface(int index, IMoveableDeviceInterface dev)
        {
            if (index < maxAxes)
                m_Device[index] =  dev;

        }

        public MemorizePosition GetMemorizePosition(int index)
        {
            return memorizePositions[index];
        }

        //Method AddPosition add the current position within the list memorizePositions.
        //Control that the number of item in list memorizePositions is lower than maxMemorizePosition.
        //If it's not the case, delete last item. Insert new item.
        //Raise method Inserted to inform AppletTravelRangeForm that memorizePositions has been modified
        public MemorizePosition AddPosition(Dictionary<int, double> positions)
        {
            MemorizePosition newMemorizePosition = new MemorizePosition(maxAxes);
            // The counter only ever increases, because Remove and Move never lower it. Names are
            // therefore not reused after an item is deleted.
            newMemorizePosition.Name = string.Format("Position #{0}", currentMemorizePositionsIndex + 1);
            // The dictionary is stored as given and no copy is made here.
            newMemorizePosition.Positions = positions;
            // While the list is full, or past the limit after a load or a lowered maximum, the last
            // item, which is the oldest, is dropped and Deleted is raised before the new item is
            // inserted at the top. Listeners must apply Deleted before Inserted to stay in step.
            while (memorizePositions.Count >= maxMemorizePosition && memorizePositions.Count > 0)
            {
                int lastIndex = memorizePositions.Count - 1;
                memorizePositions.RemoveAt(lastIndex);
                if (Deleted != null)
                    Deleted(lastIndex);
            }
            memorizePositions.Insert(0, newMemorizePosition);
            currentMemorizePositionsIndex++;
            if (Inserted != null)
                Inserted(0, newMemorizePosition);
            if (Changed != null)
                Changed();
            return newMemorizePosition;
        }

        //Method Rename change the name of memorizedPoint at index index.
        //Raise method Renamed to inform AppletTravelRangeForm that memorizePositions has been modified
        public void Rename(int index, string newName)
        {
            memorizePositions[index].Name = newName;
            if (Renamed != null)
                Renamed(index, newName);
            if (Changed != null)
                Changed();
        }


        //Method Goto go to the position memorized at index index.
        public void Goto(int index)
        {
            // Axes that have no device set through initializeInterface are skipped, so Goto can
            // move only some of the axes.
            foreach (int axe in memorizePositions[index].Positions.Keys)
            {
                if ((axe < maxAxes) && (m_Device[axe] != null))
                    m_Device[axe].MoveAbsolute(memorizePositions[index].Positions[axe]);
            }
        }

        //method Move change the index of memorizedPoint at CurrentIndex. The new index is newIndex
        //Raise method Deleted to inform AppletTravelRangeForm that memorizePositions has been modified
        //Raise method Inserted to inform AppletTravelRangeForm that memorizePositions has been modified
        public void Move(int currentIndex, int newIndex)
        {
            MemorizePosition tmp = memorizePositions[currentIndex];
            memorizePositions.RemoveAt(currentIndex);
            if (Deleted != null)
                Deleted(currentIndex);
            // newIndex refers to a position in the list after the item has been removed. For
            // example, moving the item at 0 to newIndex 2 in a list of three puts it last.
            memorizePositions.Insert(newIndex, tmp);
            if (Inserted != null)
                Inserted(newIndex, tmp);
            if (Changed != null)
                Changed();
        }

        //Method Remove the element at index index of List memorizedPoint
        //Raise method Deleted to inform AppletTravelRangeForm that memorizePositions has been modified
        public void Remove(int index)
        {
            // This does not change CurrentMemorizePositionsIndex.
            memorizePositions.RemoveAt(index);
            if (Deleted != null)
                Deleted(index);
            if (Changed != null)
                Changed();
        }
    }
}
