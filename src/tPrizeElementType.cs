/// <summary>
/// A workbook prize's "tipo": a profile part, a sticker or a paint background.
/// </summary>
public enum tPrizeElementType {
	kPremioParamatrosUsuario = 0,
	kPremioSticker = 1,
	kPremioBackground = 2
}
