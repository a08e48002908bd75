/*
 * Holds a favorite flag and raises FavoriteChanged, passing the instance, only when the flag
 * actually changes value.
 */
namespace Fensatix.Interact.Data {
	public delegate void FavoriteChangedHandler(Favorite fav);

	public class Favorite {
		public event FavoriteChangedHandler FavoriteChanged;
		protected bool isFavorite;

		public bool IsFavorite {
			get { return isFavorite; }
			set {
				// Assigning the current value again raises no event.
				if (value == isFavorite) return;
				isFavorite = value;
				OnFavoriteChanged();
			}
		}

		private void OnFavoriteChanged() {
			// Copying the delegate first avoids a null call if the last handler unsubscribes
			// between the check and the invocation.
			FavoriteChangedHandler handler = FavoriteChanged;
			if (handler != null) handler(this);
		}
	}
}
