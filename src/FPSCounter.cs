/// <summary>
/// Frames per second averaged over a fixed interval of real time: Update takes each frame's
/// duration, and Value changes once per interval.
/// </summary>
public class FPSCounter
{
	private readonly float m_Interval;
	private float m_Time;
	private int m_Frames;

	public FPSCounter(float interval)
	{
		m_Interval = interval;
	}

	public float Value { get; private set; }

	public void Update(float deltaTime)
	{
		m_Time += deltaTime;
		m_Frames++;
		if (m_Time >= m_Interval)
		{
			// 30 frames over 0.5 s gives 60.
			Value = m_Frames / m_Time;
			m_Time = 0;
			m_Frames = 0;
		}
	}
}
