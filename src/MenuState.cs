/// <summary>
/// Holds three public flags describing a menu; all start false.
/// </summary>
public class MenuState {

	public bool m_bOpened;
	public bool m_bMinimized;
	public bool m_bAnimating;

	public MenuState() {
		m_bOpened = false;
		m_bMinimized = false;
		m_bAnimating = false;
	}
}
