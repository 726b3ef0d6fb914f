/// <summary>
/// Plain data class with public fields and no behaviour of its own.
/// </summary>
public class FruitData {
  public int     m_id;
  public int     m_weight;
  public int     m_openGate;
  public int     m_weightNew;
  public string  m_name;
  public string  m_describe;
  public int     m_reward;
}
