public partial class PlayerController
{
    /// <summary>
    /// Проверить, содержит ли имя специальные символы.
    /// </summary>
    /// <param name="name">Проверяемое имя.</param>
    /// <returns>True when a character is neither a letter, a digit nor a space.</returns>
    public bool ContainsSpecialChars(string name)
    {
        for (int i = 0; i < name.Length; i++)
        {
            if (!char.IsLetterOrDigit(name[i]) && name[i] != ' ')
            {
                return true;
            }
        }

        return false;
    }
}
