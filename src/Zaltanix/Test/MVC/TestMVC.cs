/*
 * Scene test for the MVC framework's pooled controllers. TestPooledController initializes its
 * controllers in Start; DoTest frees every view, then shows plain animals through
 * AnimalsController and cats, dogs and monkeys through a controller that picks the view by a type
 * string. It lays them out in rows. Each AnimalView takes a LaserView from the injected
 * LaserController for its model's Laser and returns it in Clean, and CatView adds text from an
 * injected PurrController. DIAnimalsInstaller supplies those bindings from scene instances.
 */
using UnityEngine;
using Zenject;

using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Test.MVC
{
    /// <summary>
    /// Driver set up in the inspector; the Amount fields decide how many views of each kind DoTest
    /// shows.
    /// </summary>
    public class TestPooledController : MonoBehaviour
    {
        public PooledByTypeController Controller;

        public AnimalsController AnimalsController;

        public LaserController LaserController;

        public GenericPooledController[] GenericControllers;
        public PooledByTypeController[] ByTypeControllers;

        public int AnimalAmount;
        public int CatAmount;
        public int DogAmount;
        public int MonkeyAmount;

        /// <summary>
        /// Initializes the laser controller before the animals controller, then every generic and
        /// by-type controller in the arrays.
        /// </summary>
        void Start()
        {
            _animals = new System.Collections.Generic.List<Animal>();

            LaserController.Initialize();
            AnimalsController.Initialize();

            foreach(GenericPooledController genericController in this.GenericControllers){
                genericController.Initialize();
            }

            foreach(PooledByTypeController byTypeController in this.ByTypeControllers){
                byTypeController.Initialize();
            }
        }

        public string Message = "Extra!";

        public void DoTest()
        {
            // Returns every view to its pool first, so repeated calls don't pile up views.
            FreeAllViews();
            _animals.Clear();

            //Show some animals
            for(int i = 0; i < AnimalAmount; i++){
                Animal animal = new Animal();
                _animals.Add(animal);
                AnimalView view = AnimalsController.Show(animal);
                // Places view i at 2 * i to the right in row y 0. Cats use row +2, dogs row +4 and
                // monkeys row -2, so the fourth cat (i = 3) lands at (+6, +2) from this object.
                Vector3 position = transform.position + Vector3.right * 2 * i;
                view.GameObject.transform.position = position;
                view.LaserView.transform.position = position;
            }

            for(int i = 0; i < CatAmount; i++){
                Cat cat = new Cat();
                _animals.Add(cat);
                // The type string picks which view to use, and the result is only an
                // IUpdatableView.
                IUpdatableView view = Controller.Show("Cat", cat);

                Vector3 position = transform.position + Vector3.right * 2 * i + Vector3.up * 2;
                view.GameObject.transform.position = position;
                // Moves the laser only when the view is an AnimalView; other view types keep just
                // their own position.
                AnimalView animalView = view as AnimalView;
                if(animalView != null){
                    animalView.LaserView.transform.position = position;
                }
            }

            for(int i = 0; i < DogAmount; i++){
                Dog dog = new Dog();
                _animals.Add(dog);
                IUpdatableView view = Controller.Show("Dog", dog);

                Vector3 position = transform.position + Vector3.right * 2 * i + Vector3.up * 4;
                view.GameObject.transform.position = position;
                AnimalView animalView = view as AnimalView;
                if(animalView != null){
                    animalView.LaserView.transform.position = position;
                }
            }

            for(int i = 0; i < MonkeyAmount; i++){
                Monkey monkey = new Monkey();
                _animals.Add(monkey);
                IUpdatableView view = Controller.Show("Monkey", monkey);
                Vector3 position = transform.position + Vector3.right * 2 * i + Vector3.up * -2;
                view.GameObject.transform.position = position;
                AnimalView animalView = view as AnimalView;
                if(animalView != null){
                    animalView.LaserView.transform.position = position;
                }
            }
        }

        /// <summary>
        /// Frees views from the animals, by-type and laser controllers only, not from the generic
        /// or by-type arrays.
        /// </summary>
        public void FreeAllViews(){
            this.AnimalsController.FreeAll();
            this.Controller.FreeAll();
            this.LaserController.FreeAll();
        }

        /// <summary>
        /// Cleared and refilled by DoTest with every model shown in its latest run.
        /// </summary>
        private System.Collections.Generic.List<Animal> _animals;
    }

    //--------------------------------------------
    //USE CASE #1: Single model, single view

    public class AnimalsController : PooledController<Animal, AnimalView>{ }

    /// <summary>
    /// Base model for every animal; each instance owns its own Laser model.
    /// </summary>
    public class Animal : IModel
    {
        public string Id{get;set;}

        public virtual string Talk(){
            return "~~";
        }

        public Laser Laser;

        public Animal(){
            Laser = new Laser();    //The model can also instantiate models
        }
    }

    public class Monkey : Animal{
        public override string Talk(){
            return "Ihn!";
        }
    }

    /// <summary>
    /// View for an Animal: sets its text from Talk and takes a laser view from the injected
    /// LaserController.
    /// </summary>
    public class AnimalView : View<Animal>
    {
        public SpriteRenderer Renderer;
    
        public TextMesh Text;

        [Inject]
        public LaserController LaserController;

        public LaserView LaserView;

        protected override void Show(Animal model)
        {
            Text.text = model.Talk();
            // Each shown animal takes one view from the laser pool, which Clean returns.
            LaserView = this.LaserController.Show(model.Laser);
        }

        /// <summary>
        /// Runs the base cleanup before handing the laser view back to its pool.
        /// </summary>
        public override void Clean(){
            base.Clean();
            this.LaserController.FreeView(this.LaserView);
        }

    }

    //--------------------------------------------
    //USE CASE #2: Multiple views for the same model

    public class Dog : Animal
    {
        public override string Talk(){
            return "Guau!";
        }
    }

    /// <summary>
    /// Cat is the only model for which CatView writes its extra text.
    /// </summary>
    public class Cat : Animal
    {
        public override string Talk(){
            return "Miau!";
        }
    }

    public class CatView : AnimalView
    {
        [Inject]
        public PurrController PurrController;

        public TextMesh ExtraText;

        /// <summary>
        /// Runs the base Show first, so text and laser are set before the extra purr text.
        /// </summary>
        protected override void Show(Animal model)
        {
            base.Show(model);
            Cat cat = model as Cat;
            // For a model that is not a Cat, ExtraText is left as it was.
            if(cat != null){
                ExtraText.text = this.PurrController.GeneratePurr();
            }
        }
    }

    //--------------------------------------------
    //USE CASE #3: Dependency injection

    public class PurrController{
        public string GeneratePurr(){
            return "Purr";
        }
    }

    /// <Summary>
    /// Sample installer, just to complete the test.
    /// </Summary>
    public class DIAnimalsInstaller : MonoInstaller
    {
        //USECASE #1
        public AnimalsController AnimalsController;
        //USECASE #2
        public LaserController LaserController;

        public override void InstallBindings()
        {
            // Binds the scene's controller instances so views injected with them share the same
            // pools.
            Container.Bind<LaserController>().FromInstance(LaserController).AsSingle();
            Container.Bind<AnimalsController>().FromInstance(AnimalsController).AsSingle();
            
            //DI
            Container.Bind<PurrController>().AsSingle();
        }
    }

    //--------------------------------------------
    //USE CASE #4: Updatable view.

    public class LaserController : PooledController<Laser, LaserView>{ }

    /// <summary>
    /// Model for a laser whose colour is picked at random when it is built.
    /// </summary>
    public class Laser : IModel
    {
        public Color Color;

        public string Id{get;set;}

        public Laser(){
            // Random.Range with ints excludes the maximum, so each channel is 0 to 254 divided by
            // 255, never a full 1.
            float red = Random.Range(0, 255) / 255f;
            float green = Random.Range(0, 255) / 255f;
            float blue = Random.Range(0, 255) / 255f;
            Color = new Color(red, green, blue);
        }
    }

    public class LaserView : View<Laser>
    {
        public ParticleSystem Particles;

        /// <summary>
        /// Only the particle start colour comes from the model.
        /// </summary>
        protected override void Show(Laser model)
        {
            Particles.startColor = model.Color;
        }

    }

}
