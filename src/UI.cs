/// <summary>
/// The screens that UIManager.ManagementInterface opens and closes.
/// </summary>
public enum UI {
  MainUI,
  StartUI,
  SettlementUI,
  WeaponUI,
  CurrencyUI,
}
