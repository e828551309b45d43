/*
 * Holds a typed, keyed integer value and calls every registered OnCollect handler when that value
 * changes.
 */
using System;
using System.Collections.Generic;

public delegate void DataDelegate(Data data);

//数据格式
public class Data
{
    public DataType Type;
    public string Id;
    public int mValue;
    public Dictionary<string, DataDelegate> OnCollect = new Dictionary<string, DataDelegate>();

    public string Key
    {
        get { return Type + Id; }
    }

    public int Value
    {
        set
        {
            // Setting the same value fires nothing; each handler runs in its own try, so a
            // throwing handler is logged and the rest still run.
            if (mValue != value)
            {
                mValue = value;
                foreach (var d in OnCollect)
                    try
                    {
                        d.Value(this);
                    }
                    catch (Exception e)
                    {
                        DEBUG.LogErrorWithTag("Data", e.ToString());
                    }
            }
        }
        get { return mValue; }
    }
}
